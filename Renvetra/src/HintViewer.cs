/*
 * Lists the ingredients that a recipe or order needs and lets the player jump from an unlocked
 * cooked ingredient to the recipe that makes it. Start subscribes HintClicked to each row.
 * RefreshView fills the fixed Hints rows from RecipesList or OrderList and hides the unused ones.
 * HintClicked shows the stove category of the ingredient's recipe, then opens either a stove-full
 * panel or, through OpenRecipe, the recipe list scrolled to that dish.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Renvetra.Localize;

public class HintViewer : MonoBehaviour
{
    public LocalizeLabel TitleText;
    public HintItemViewer[] Hints;

    void Start()
    {
        for (int i = 0; i < Hints.Length; i++)
        {
            Hints[i].OnIngredientHintClicked += HintClicked;
        }
    }

    public void RefreshView(int id, bool isRecipe)
    {
        ObscuredInt[] ingredientIds = new ObscuredInt[] { };

        if (isRecipe)
        {
            TitleText.SetKey("REQUIRED_INGREDIENTS");
            // Recipes are indexed directly by id here, while orders go through GetOrder.
            var recipe = GameDataInitiator.Instance.RecipesList.Recipes[id];
            ingredientIds = recipe.IngredientIds;
        }
        else
        {
            TitleText.SetKey("REQUIRED_RECIPES");
            var order = GameDataInitiator.Instance.OrderList.GetOrder(id);
            ingredientIds = order.IngredientIds;
        }

        // Rows beyond the ingredient count are hidden, and ingredients beyond the row count are
        // not shown; e.g. 5 rows and 3 ids fill rows 0–2 and hide 3–4.
        for (int j = 0; j < Hints.Length; j++)
        {
            if (j < ingredientIds.Length)
            {
                Hints[j].gameObject.SetActive(true);

                var ingredient = GameDataInitiator.Instance.IngredientsList.GetIngredient(ingredientIds[j]);

                Hints[j].ItemName.SetKey("ING_NAME_" + ingredient.Id);
                Hints[j].HintText.SetFormatHint("ING_HINT_" + ingredient.Id);
                Hints[j].IngredientIcon.sprite = IngredientResourcesRepository.Instance.GetIngredientSprite(ingredient.SpriteId);

                // IngredientUnlock is indexed by ingredient id; the learned mark appears for
                // unlocked ones.
                if (PlayerDataController.Instance.Inventory.IngredientUnlock[ingredientIds[j]])
                {
                    Hints[j].LearnedIcon.SetActive(true);
                }
                else
                {
                    Hints[j].LearnedIcon.SetActive(false);
                }

                Hints[j].SetId(ingredientIds[j]);
            }
            else
            {
                Hints[j].gameObject.SetActive(false);
            }
        }
    }

    void HintClicked(int id)
    {
        // Locked ingredients, and ingredients that are not of type COOK_RECIPE, do nothing.
        if (!PlayerDataController.Instance.Inventory.IngredientUnlock[id])
            return;

        var ingredient = GameDataInitiator.Instance.IngredientsList.GetIngredient(id);
        if (ingredient.Type != EIngredientType.COOK_RECIPE)
            return;

        var recipe = GameDataInitiator.Instance.RecipesList.GetRecipe(ingredient.RecipeId);

        int index = -1;

        bool allStovesUnlocked = false;

        Item[] recipes = new Item[] { };

        // Each recipe type picks its stove view, its first empty stove, whether all its stoves are
        // unlocked, and the player's recipe list of that type; any type other than Boil, Cook or
        // Process uses Other.
        if (recipe.Type == Recipe.RecipeType.Boil)
        {
            KitchenController.Instance.StovesTypeController.ShowBoil();

            index = KitchenController.Instance.MyKitchen.SearchEmptyStoves(Recipe.RecipeType.Boil);
            allStovesUnlocked = KitchenController.Instance.CheckAllStovesUnlocked(Recipe.RecipeType.Boil);

            recipes = PlayerDataController.Instance.Inventory.BoilRecipe.ToArray();
        }
        else if (recipe.Type == Recipe.RecipeType.Cook)
        {
            KitchenController.Instance.StovesTypeController.ShowCook();

            index = KitchenController.Instance.MyKitchen.SearchEmptyStoves(Recipe.RecipeType.Cook);
            allStovesUnlocked = KitchenController.Instance.CheckAllStovesUnlocked(Recipe.RecipeType.Cook);

            recipes = PlayerDataController.Instance.Inventory.CookRecipe.ToArray();
        }
        else if (recipe.Type == Recipe.RecipeType.Process)
        {
            KitchenController.Instance.StovesTypeController.ShowProcess();

            index = KitchenController.Instance.MyKitchen.SearchEmptyStoves(Recipe.RecipeType.Process);
            allStovesUnlocked = KitchenController.Instance.CheckAllStovesUnlocked(Recipe.RecipeType.Process);

            recipes = PlayerDataController.Instance.Inventory.ProcessRecipe.ToArray();
        }
        else
        {
            KitchenController.Instance.StovesTypeController.ShowOther();

            index = KitchenController.Instance.MyKitchen.SearchEmptyStoves(Recipe.RecipeType.Other);
            allStovesUnlocked = KitchenController.Instance.CheckAllStovesUnlocked(Recipe.RecipeType.Other);

            recipes = PlayerDataController.Instance.Inventory.OtherRecipe.ToArray();
        }

        KitchenUIController.Instance.DisplayHint();
        KitchenUIController.Instance.HideAllUI();

        // An index of -1 leads to the stove-full panel instead of opening the recipe; it shows
        // Description2 when every stove of that type is unlocked, otherwise Description.
        if (index == -1)
        {
            KitchenController.Instance.SetStoveType((int)recipe.Type);

            if (allStovesUnlocked)
            {
                KitchenUIController.Instance.BuyNoStovesViewer.Description2.SetActive(true);
                KitchenUIController.Instance.BuyNoStovesViewer.Description.SetActive(false);
            }
            else
            {
                KitchenUIController.Instance.BuyNoStovesViewer.Description.SetActive(true);
                KitchenUIController.Instance.BuyNoStovesViewer.Description2.SetActive(false);
            }

            KitchenUIController.Instance.DisplayStoveFullPanel();
            return;
        }

        // Position of the recipe in the player's list of that type, used for scrolling; stays 0 if
        // it is not found. E.g. ids [7, 12, 3] and recipe 12 give 1.
        float scrollIndex = 0;
        for (int i = 0; i < recipes.Length; i++)
        {
            if (recipes[i].Id == recipe.Id)
            {
                scrollIndex = i;
                break;
            }
        }

        StartCoroutine(OpenRecipe(index, (int)recipe.Type, scrollIndex, recipes.Length));

    }

    IEnumerator OpenRecipe(int stoveIndex, int recipeType, float recipeIndex, int recipeCount)
    {
        // Waits until the player recipe panel is inactive before opening it from the hint.
        yield return new WaitUntil(() => !KitchenUIController.Instance.PlayerRecipePanel.activeSelf);

        KitchenController.Instance.OpenRecipeFromHint(stoveIndex, recipeType);
        // ScrollToDish gets both the position and the list length, e.g. 1 of 3.
        StartCoroutine(KitchenUIController.Instance.PlayerRecipeViewer.ScrollToDish(recipeIndex, recipeCount));
    }
}
