public static class BusinessData
{
    /// <summary>
    /// Stove kinds, numbered as recipe types (Recipe.RecipeType).
    /// </summary>
    public enum StoveType
    {
        Boil = 0,
        Cook = 1,
        Process = 2,
        Others = 3
    }
}
