/*
 * Shows the player's recipes of one category as rows and keeps their stock, cook buttons and
 * markers current. RefreshIngredients is the entry point. On its first call it runs InitData,
 * which creates MaxItems rows, subscribes to their menu and hint clicks, and fills them through
 * UpdateRecipeList and RefreshView. _type and _recipeList hold the selected category and its
 * inventory list between calls. Row clicks start cooking in that category or open the hint panel,
 * and ScrollToDish moves the list to a given row.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Renvetra.Localize;
using System.Collections.Generic;
using UnityEngine.Events;

public class PlayerRecipeViewer : MonoBehaviour {
    public GameObject Parent;
    public int MaxItems = 30;
    public RecipeItemViewer[] RecipeItems;
    public LocalizeLabel TitleText;
    public bool IsLoaded;
    public ScrollRect Scroll;
    /// <summary>
    /// Current category, compared with the Recipe.RecipeType constants; it stays 0 until
    /// UpdateRecipeList sets it.
    /// </summary>
    private int _type;
    private List<Item> _recipeList;

	// Use this for initialization
	void Start () {
        for (int i = 0; i < RecipeItems.Length; i++)
        {
        }
    }

    public void InitData () {
		RecipeItems = new RecipeItemViewer[MaxItems];
		for (int i = 0; i < MaxItems; i++) {
			GameObject viewer = Instantiate(Resources.Load("Kitchen/Recipe", typeof(GameObject))) as GameObject;
			viewer.transform.SetParent (Parent.transform, false);
			RecipeItems[i] = viewer.GetComponent<RecipeItemViewer> ();
            RecipeItems[i].OnMenuClicked += ChooseCook;
            RecipeItems[i].OnHintClicked += ShowHint;
		}

        // Fills the new rows with whatever category _type already holds.
        UpdateRecipeList (_type);
        IsLoaded = true;
    }

    public void UpdateRecipeList (int type) {
        // A type matching none of the four categories leaves the title and _recipeList unchanged
        // but is still stored in _type.
        if (type == Recipe.RecipeType.Boil) {
            TitleText.SetKey("BOIL_RECIPE");
            _recipeList = PlayerDataController.Instance.Inventory.BoilRecipe;
        } else if (type == Recipe.RecipeType.Cook) {
            TitleText.SetKey("COOK_RECIPE");
            _recipeList = PlayerDataController.Instance.Inventory.CookRecipe;
        } else if (type == Recipe.RecipeType.Process) {
            TitleText.SetKey("PROCESS_RECIPE");
            _recipeList = PlayerDataController.Instance.Inventory.ProcessRecipe;
        } else if (type == Recipe.RecipeType.Other) {
            TitleText.SetKey("OTHER_RECIPE");
            _recipeList = PlayerDataController.Instance.Inventory.OtherRecipe;
        }

        if (_type != type) {
            _type = type;
        }

        RefreshView ();
    }

    public void RefreshView () {
        for (int i = 0; i < RecipeItems.Length; i++) {
            // Only the first RecipeItems.Length recipes are shown; with 12 recipes and 30 rows,
            // rows 0 to 11 are filled and rows 12 to 29 are hidden.
            if (i < _recipeList.Count) {
                Recipe recipe = GameDataInitiator.Instance.RecipesList.Recipes[(int)_recipeList[i].Id];
                Ingredient foodResult = GameDataInitiator.Instance.IngredientsList.GetIngredient((int)recipe.FoodResultId);
                RecipeItems[i].RecipeIcon.sprite = IngredientResourcesRepository.Instance.GetIngredientSprite ((int)foodResult.SpriteId);
                RecipeItems[i].RecipeName.SetKey ("ING_NAME_" + foodResult.Id);
                RecipeItems[i].RecipeId = (int)_recipeList[i].Id;
                RecipeItems[i].Index = i;
                RecipeItems[i].SetTime ((int)recipe.CookingTime);
                RecipeItems[i].ChangeOwned (PlayerDataController.Instance.Inventory.GetIngredientQty ((int)recipe.FoodResultId));
                for (int j = 0; j < RecipeItems[i].Ingredients.Length; j++) {
                    // Ingredient slots past the recipe's ingredient count are hidden, so a
                    // two-ingredient recipe hides every slot from index 2 on.
                    if (j < recipe.IngredientIds.Length) {
                        Ingredient ingredient = GameDataInitiator.Instance.IngredientsList.GetIngredient((int)recipe.IngredientIds[j]);
                        RecipeItems [i].ChangeIngredient (j, IngredientResourcesRepository.Instance.GetIngredientSprite((int)ingredient.SpriteId), 
                            PlayerDataController.Instance.Inventory.GetIngredientQty((int)ingredient.Id), (int)recipe.IngredientQty[j]);
                    }
                    else {
                        RecipeItems[i].Ingredients[j].SetActive (false);
                    }
                }
                RecipeItems[i].gameObject.SetActive (true);
                RecipeItems [i].VisualHolder.SetActive (true);
            } else {
				// RecipeId -1 marks an empty row; RefreshIngredients and CheckNotification skip
				// rows that carry it.
				RecipeItems [i].RecipeId = -1;
				RecipeItems [i].Index = -1;
                RecipeItems[i].RecipeIcon.sprite = null;
                RecipeItems[i].gameObject.SetActive (false);
            }
            RecipeItems[i].CheckNotification();
        }
    }

    public void ChooseCook (int recipeId, int index) {
        KitchenUIController.Instance.DisplayPlayerRecipe ();
        // Cooking starts with the row's recipe id and the category now on screen.
        KitchenController.Instance.StartCooking (recipeId, _type);
    }

    public void ShowHint (int recipeId) {
        if (!GameDataInitiator.Instance.RecipesList.Recipes.ContainsKey (recipeId)) {
            return;
        }
        KitchenUIController.Instance.DisplayHint ();
        KitchenUIController.Instance.HintViewer.RefreshView (recipeId, true);
    }

    public void RefreshIngredients () {
        if (!IsLoaded) {
            InitData ();
        }
        // Starts empty so that an unknown _type gives a count of zero.
        List<Item> newRecipeList = new List<Item> ();
        if (_type == Recipe.RecipeType.Boil) {
            newRecipeList = PlayerDataController.Instance.Inventory.BoilRecipe;
        } else if (_type == Recipe.RecipeType.Cook) {
            newRecipeList = PlayerDataController.Instance.Inventory.CookRecipe;
        } else if (_type == Recipe.RecipeType.Process) {
            newRecipeList = PlayerDataController.Instance.Inventory.ProcessRecipe;
        } else if (_type == Recipe.RecipeType.Other) {
            newRecipeList = PlayerDataController.Instance.Inventory.OtherRecipe;
        }

        // Rows are rebuilt only when the list length changes; the check compares counts alone.
        if ( newRecipeList.Count != _recipeList.Count ) {
            UpdateRecipeList (_type);
        }

        for (int i = 0; i < RecipeItems.Length; i++) {
            if (RecipeItems [i].RecipeId != -1) {
                Recipe recipe = GameDataInitiator.Instance.RecipesList.Recipes [RecipeItems [i].RecipeId];
                bool isEnough = true;
                for (int j = 0; j < RecipeItems[i].Ingredients.Length; j++) {
                    if (j < recipe.IngredientIds.Length) {
                        int stock = PlayerDataController.Instance.Inventory.GetIngredientQty ((int)recipe.IngredientIds[j]);
                        RecipeItems [i].ChangeStock (j, stock, (int)recipe.IngredientQty[j]);
                        RecipeItems[i].ChangeOwned (PlayerDataController.Instance.Inventory.GetIngredientQty ((int)recipe.FoodResultId));
                        // One ingredient short of its requirement, such as 2 in stock against 3
                        // needed, is enough to make the row show force cook instead of cook.
                        if (stock < (int)recipe.IngredientQty [j]) {
                            isEnough = false;
                        }
                    }
                }

                if (isEnough) {
                    RecipeItems [i].CookButton.SetActive (true);
                    RecipeItems [i].ForceCookButton.SetActive (false);
                }
                else {
                    RecipeItems [i].CookButton.SetActive (false);
                    RecipeItems [i].ForceCookButton.SetActive (true);
                }

                RecipeItems [i].CheckNotification ();

                // A recipe notification value of 1 shows the row's new marker.
                if (PlayerDataController.Instance.RecipeNotif.Recipe[RecipeItems [i].RecipeId] == 1) {
                    RecipeItems [i].NewNotif.SetActive (true);
                } else {
                    RecipeItems [i].NewNotif.SetActive (false);
                }
            }
        }
    }

    public void DoCook (int index) {
        // Fires the row's cook button listeners as if it were tapped; index must be a valid row.
        var onClick = RecipeItems[index].CookButton.GetComponent<Button>().onClick;
        if (onClick != null) {
            onClick.Invoke ();
        }
    }

    public IEnumerator ScrollToDish (float index, int recipeCount) {
        yield return new WaitForSeconds (0.1f); 
        // Row index over count, inverted because a vertical normalized position of 1 is the top:
        // row 6 of 12 gives 0.5 and row 0 gives 1. The move happens after a 0.1 s wait, and
        // recipeCount must not be zero.
        float normalizePosition = index / recipeCount;

        Scroll.verticalNormalizedPosition = 1 - normalizePosition;
    }
}
