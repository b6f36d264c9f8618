using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Catalogue entry copied out of the FlatBuffers table so fields stay readable after the buffer is
/// gone; values are held as obscured types.
/// </summary>
[System.Serializable]
public class Recipe
{
    public ObscuredInt Id;
    public ObscuredString Name;
    public ObscuredString Description;
    public ObscuredInt Type;

    /// <summary>
    /// Parallel arrays: IngredientQty[j] is the quantity of IngredientIds[j], both sized from the
    /// same ingredient count.
    /// </summary>
    public ObscuredInt[] IngredientIds;
    public ObscuredInt[] IngredientQty;

    public ObscuredInt CookingTime;
    public ObscuredInt Price;

    public ObscuredInt FoodResultId;

    public ObscuredString Hint;

    public ObscuredInt ObtainId;
    public ObscuredInt MinLevel;

    // Stove types, compared with Type (an ObscuredInt, so int constants rather than an enum).
    public static class RecipeType
    {
        public const int Boil = 0, Cook = 1, Process = 2, Other = 3;
    }
}

/// <summary>
/// Recipes List
/// Loads data from flat buffer data and stores it into Recipes list
/// </summary>
public class RecipesList
{
    // Recipe dictionary, key to access is the id
    public Dictionary<int, Recipe> Recipes;
    /// <summary>
    /// Subset of Recipes whose ObtainId is 3; the same Recipe objects are shared with Recipes, not
    /// copies.
    /// </summary>
    public Dictionary<int, Recipe> LevelUpRecipes;
    private GameData.RecipeRepo.RecipesList rawList;

    /// <summary>
    /// Init class
    /// </summary>
    /// <param name="bufferData"> external buffer data (non-cdn version) </param>
    public RecipesList(Google.FlatBuffers.ByteBuffer bufferData)
    {
        // A non-null buffer is used as given; only a null buffer falls back to the bundled
        // resource.
        if (bufferData != null)
        {
            Debug.Log("Recipes Data is null");
            rawList = GameData.RecipeRepo.RecipesList.GetRootAsRecipesList(bufferData);
        }
        else
        {
            //from local data
            TextAsset bindata = Resources.Load("Data/recipes") as TextAsset;
            // Resources.Load returns null when the asset is absent, so bindata.bytes throws in
            // that case.
            Google.FlatBuffers.ByteBuffer bb = new Google.FlatBuffers.ByteBuffer(bindata.bytes);
            rawList = GameData.RecipeRepo.RecipesList.GetRootAsRecipesList(bb);
        }

        Init();
    }

    /// <summary>
    /// Default init class
    /// </summary>
    public RecipesList()
    {
        //from local data
        TextAsset bindata = Resources.Load("Data/recipes") as TextAsset;
        Google.FlatBuffers.ByteBuffer bb = new Google.FlatBuffers.ByteBuffer(bindata.bytes);
        rawList = GameData.RecipeRepo.RecipesList.GetRootAsRecipesList(bb);

        Init();
    }

    public void Init()
    {
        // Both dictionaries are rebuilt from scratch, so calling Init again drops any earlier
        // entries rather than merging.
        Recipes = new Dictionary<int, Recipe>();
        LevelUpRecipes = new Dictionary<int, Recipe>();

        for (int i = 0; i < rawList.RecipesLength; i++)
        {
            // Recipes(i) yields a nullable struct; .Value throws if the entry is absent.
            var recipeData = rawList.Recipes(i).Value;

            Recipe recipe = new Recipe();
            recipe.Id = recipeData.Id;
            recipe.Name = recipeData.Name;
            recipe.Description = recipeData.Description;
            recipe.Type = recipeData.Type;
            recipe.CookingTime = recipeData.CookingTime;

            recipe.FoodResultId = recipeData.ResultId;
            recipe.Hint = recipeData.Hint;
            recipe.Price = recipeData.Price;

            recipe.ObtainId = recipeData.ObtainId;
            recipe.MinLevel = recipeData.MinLevel;

            recipe.IngredientIds = new ObscuredInt[recipeData.IngredientsLength];
            recipe.IngredientQty = new ObscuredInt[recipeData.IngredientsLength];

            for (int j = 0; j < recipeData.IngredientsLength; j++)
            {
                var ingredientData = recipeData.Ingredients(j).Value;

                recipe.IngredientIds[j] = ingredientData.IngId;
                recipe.IngredientQty[j] = ingredientData.Qty;
            }

            // Level-up recipes are added to both dictionaries, so every id in LevelUpRecipes is
            // also in Recipes.
            if (recipe.ObtainId == 3)
            {
                LevelUpRecipes.Add(recipe.Id, recipe);
            }

            // Dictionary.Add throws on a duplicate Id, so the data must hold unique recipe ids.
            Recipes.Add(recipe.Id, recipe);
        }
    }

    /// <summary>
    /// Get recipe reference from recipe id parameter
    /// </summary>
    /// <param name="id">recipe id</param>
    /// <returns></returns>
    public Recipe GetRecipe(int id)
    {
        // The indexer throws KeyNotFoundException for an unknown id instead of returning null.
        return Recipes[id];
    }
}
