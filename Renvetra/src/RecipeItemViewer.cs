/*
 * Drives one recipe row. Its buttons pass the row's RecipeId and Index to the owning list through
 * two actions, while force cook goes straight to the kitchen UI. The owner fills the row through
 * ChangeIngredient, ChangeStock, SetTime and ChangeOwned. CheckNotification lights a marker when
 * the restaurant has an order for the recipe's dish.
 */
using UnityEngine;
using UnityEngine.UI;
using Renvetra.Localize;
using UnityEngine.Events;

public class RecipeItemViewer : MonoBehaviour {
    public Image RecipeIcon;
    public LocalizeLabel RecipeName;
    public Text Time;
    public Text Quantity;
    /// <summary>
    /// -1 means the row holds no recipe.
    /// </summary>
    public int RecipeId = -1;
    public int Index;
    public GameObject RecipeNotification;
    public GameObject VisualHolder;
    public GameObject NewNotif;
    public GameObject CookButton;
    public GameObject ForceCookButton;
    public GameObject[] Ingredients;
    public Image[] IngredientIcons;
    public Text [] IngredientQuantities;

    public UnityAction<int, int> OnMenuClicked = (recipeId, index) => { };
    public UnityAction<int> OnHintClicked = (recipeId) => { };

    public void ChooseForceCook () {
        KitchenUIController.Instance.ForceCookViewer.SetRecipe (RecipeId);
        KitchenUIController.Instance.DisplayForceCook ();
    }

    public void ChooseRecipe () {
        OnMenuClicked.Invoke (RecipeId, Index);
    }

    public void ShowHint () {
        OnHintClicked.Invoke (RecipeId);
    }

    public void ChangeIngredient (int idx, Sprite icon, int stock, int qty) {
        Ingredients[idx].SetActive (true);
        IngredientIcons[idx].sprite = icon;
        ChangeStock (idx, stock, qty);
    }

    /// <summary>
    /// Stock below the requirement is wrapped in red rich text: 2 in stock against 3 needed shows a
    /// red 2, then " / 3".
    /// </summary>
    public void ChangeStock (int index, int stock, int qty) {
        if (stock >= qty) {
            IngredientQuantities[index].text = stock + " / " + qty;
        } else {
            IngredientQuantities[index].text = "<color=#ff0000ff>" + stock + "</color> / " + qty;
        }
    }

    public void SetTime (int seconds) {
        string time = string.Empty;
        // Splits the seconds into zero-padded fields: 3725 gives 1 h, 2 min and 5 s and shows
        // 01:02:05; hours of 100 or more print all their digits.
        int hr = seconds / 3600;
        int min = (seconds - (hr * 3600)) / 60;
        int sec = seconds - (hr * 3600) - (min * 60);

        if (hr == 0) {
            time = "00:";
        } else {
            if (hr < 10)
                time = "0";
            time += hr + ":";
        }

        if (min == 0) {
            time += "00:";
        } else {
            if (min < 10)
                time += "0";
            time += min + ":";
        }

        if (sec == 0) {
            time += "00";
        } else {
            if (sec < 10)
                time += "0";
            time += sec;
        }
        Time.text = time;
    }

    public void ChangeOwned (int quantity) {
        Quantity.text = ""+quantity;
    }

    public void CheckNotification () {
        // Empty rows and ids missing from the recipe list hide the marker.
        if (RecipeId == -1 || !GameDataInitiator.Instance.RecipesList.Recipes.ContainsKey (RecipeId)) {
            RecipeNotification.SetActive (false);
            return;
        }
        var recipe = GameDataInitiator.Instance.RecipesList.Recipes [RecipeId];
        if (OrderController.Instance.MyRestaurant.HasOrder ((int)recipe.FoodResultId)) {
            RecipeNotification.SetActive (true);
        } else {
            RecipeNotification.SetActive (false);
        }
    }
}
