// Ingredient.Type values. The code names them three ways; they are int constants because Type is
// an ObscuredInt. 0 = grocery vegetable, 1 = monster meat, 2 = cooked dish, 3 = rare chest find.

public static class IngredientInfo
{
    public static class IngredientType
    {
        public const int Static = 0;
    }
}

public static class IngredientList
{
    public static class Type
    {
        public const int RARE_FAIRY = 3;
    }
}

public static class EIngredientType
{
    public const int COOK_RECIPE = 2;
}
