/*
 * Keeps a per-recipe state in an int array indexed by recipe ID, moving 0 to 1 on AddNewRecipe and
 * 1 to 2 on CookRecipe, saved as JSON under one key; Init must run first.
 */
using UnityEngine;

public class PlayerRecipeNotif {
    public int[] Recipe;

    // constructor
    public PlayerRecipeNotif() { }

    public void Init() {
        Recipe = new int[GameDataInitiator.Instance.GetMaxIDRecipes()];
        Load();
    }

    private void Load() {
        // Without stored data, the default is this object's own JSON, so the freshly sized zero
        // array stays.
        var json = (string)LocalStorageRepository.GetString("mr_player_recipe_notif", JsonUtility.ToJson(this));
        
        JsonUtility.FromJsonOverwrite(json, this);

        CheckNewRecipes();
    }

    public void Save() {
        var json = JsonUtility.ToJson(this);
        LocalStorageRepository.SetString("mr_player_recipe_notif", json);
    }

    public void AddNewRecipe(int recipeId) {
        if (Recipe[recipeId] == 0) {
            Recipe[recipeId]++;
            Save();
        }
    }

    public void CookRecipe(int recipeId) {
        if (Recipe[recipeId] == 1) {
            Recipe[recipeId]++;
            Save();
        }
    }

    private void CheckNewRecipes() {
        // A saved array shorter than the recipe count grows, keeping old values and zero-filling
        // new IDs.
        if (Recipe.Length < GameDataInitiator.Instance.GetMaxIDRecipes()) {
            int[] newRecipes = new int[GameDataInitiator.Instance.GetMaxIDRecipes()];
            Recipe.CopyTo(newRecipes, 0);
            Recipe = newRecipes;
        }
    }
}
