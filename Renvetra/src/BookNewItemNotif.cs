/*
 * Tracks which recipes, ingredients and monsters have been recorded and keeps one flag per book
 * section, saving everything as JSON under one storage key. Each array holds one state per id: 0
 * before AddX records it, 1 after, 2 after ViewX(id) for that id. Init sizes the arrays from the
 * game data. Load then overlays the saved copy and grows any saved array that is shorter than the
 * current id range. Every change to state is saved at once.
 */
using UnityEngine;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;
public class BookNewItemNotif
{
    public bool HasNewRecipe;
    public int[] Recipe;
    public bool HasNewIngredient;
    public int[] Ingredient;
    public bool HasNewMonster;
    public int[] Monster;
    /// <summary>
    /// Called with the id each time AddRecipe records a recipe for the first time, before the state
    /// is saved.
    /// </summary>
    public UnityAction<int> OnRecipeAdded = delegate (int recipeId)
    {
    };

    public void Init()
    {
        // The arrays must exist before Load, because Load serializes this object as the default
        // used when nothing has been stored yet.
        Recipe = new int[GameDataInitiator.Instance.GetMaxIDRecipes()];
        Ingredient = new int[GameDataInitiator.Instance.GetMaxIDIngredients()];
        Monster = new int[GameDataInitiator.Instance.GetMaxIDMonsters()];

        Load();
    }

    public void Load()
    {
        // On first run the default is the freshly sized, all-zero state, so the overwrite below
        // changes nothing.
        ObscuredString user_data = LocalStorageRepository.GetString("mr_book_notif", JsonUtility.ToJson(this));
        JsonUtility.FromJsonOverwrite(user_data, this);

        // Saved arrays can be shorter than the current game data; these calls pad them to the
        // current sizes.
        CheckNewRecipes();
        CheckNewMonsters();
        CheckNewIngredients();
    }

    void Save()
    {
        string data = JsonUtility.ToJson(this);
        LocalStorageRepository.SetString("mr_book_notif", data);
    }

    public void AddRecipe(int recipeId)
    {
        // Only the first add counts; later adds of the same id leave the state at 1 or 2 and skip
        // the save. Ids must be below the array length.
        if (Recipe[recipeId] == 0)
        {
            Recipe[recipeId]++;
            HasNewRecipe = true;
            OnRecipeAdded(recipeId);
            Save();
        }
    }

    public void AddMonster(int monsterId)
    {
        if (Monster[monsterId] == 0)
        {
            Monster[monsterId]++;
            HasNewMonster = true;
            Save();
        }
    }

    public void AddIngredient(int id)
    {
        // Ingredients of the rare fairy type are never recorded.
        Ingredient ingredient = GameDataInitiator.Instance.IngredientsList.GetIngredient(id);

        //test if its rare fairy
        if (ingredient.Type == IngredientList.Type.RARE_FAIRY)
            return;


        if (Ingredient[id] == 0)
        {
            Ingredient[id]++;
            HasNewIngredient = true;
            Save();
        }
    }

    /// <summary>
    /// Clears the section flag; the save is skipped when the flag was not set.
    /// </summary>
    public void ViewRecipe()
    {
        if (HasNewRecipe == false)
        {
            return;
        }

        HasNewRecipe = false;
        Save();
    }

    public void ViewMonster()
    {
        if (HasNewMonster == false)
        {
            return;
        }

        HasNewMonster = false;
        Save();
    }

    public void ViewIngredient()
    {
        if (HasNewIngredient == false)
        {
            return;
        }

        HasNewIngredient = false;
        Save();
    }

    public void ViewIngredient(int id)
    {
        Ingredient ingredient = GameDataInitiator.Instance.IngredientsList.GetIngredient(id);

        //test if its rare fairy
        if (ingredient.Type == IngredientList.Type.RARE_FAIRY)
            return;

        // Moves a recorded ingredient from state 1 to 2; ids at 0 or already at 2 are left alone.
        if (Ingredient[id] == 1)
        {
            Ingredient[id]+=1;
            HasNewIngredient = true;
            Save();
        }
    }

    public void ViewMonster(int monsterId)
    {
        if (Monster[monsterId] == 1)
        {
            Monster[monsterId]+=1;
            HasNewMonster = true;
            Save();
        }
    }

    public void ViewRecipe(int recipeId)
    {
        if (Recipe[recipeId] == 1)
        {
            Recipe[recipeId]+=1;
            HasNewRecipe = true;
            Save();
        }
    }

    /// <summary>
    /// True when any of the three section flags is set.
    /// </summary>
    public bool HasNewItem()
    {
        if (HasNewRecipe)
            return true;

        if (HasNewMonster)
            return true;

        if (HasNewIngredient)
            return true;

        return false;
    }

    void CheckNewIngredients()
    {
        // Example: a saved array of 40 with 45 current ids becomes 45 entries, the first 40 copied
        // and the last five 0. A saved array that is already long enough is kept as is.
        if (Ingredient.Length < GameDataInitiator.Instance.GetMaxIDIngredients())
        {
            int[] new_data = new int[GameDataInitiator.Instance.GetMaxIDIngredients()];
            Ingredient.CopyTo(new_data, 0);
            this.Ingredient = new_data;
        }
    }

    void CheckNewRecipes()
    {
        if (Recipe.Length < GameDataInitiator.Instance.GetMaxIDRecipes())
        {
            int[] new_data = new int[GameDataInitiator.Instance.GetMaxIDRecipes()];
            Recipe.CopyTo(new_data, 0);
            this.Recipe = new_data;
        }
    }

    void CheckNewMonsters()
    {
        if (Monster.Length < GameDataInitiator.Instance.GetMaxIDMonsters())
        {
            int[] new_data = new int[GameDataInitiator.Instance.GetMaxIDMonsters()];
            Monster.CopyTo(new_data, 0);
            this.Monster = new_data;
        }
    }

}
