/*
 * Shows one shop recipe and reports clicks on its buy button. SetData stores the recipe id and
 * applies the level lock. SetVisual needs that id; it sets the name, icon and price and then the
 * button state. CheckLevel, CheckMoney and CheckInventory can be rerun to refresh the card after a
 * purchase. Buy passes the id and the stored price to the OnClickBuy subscribers.
 */
using UnityEngine;
using UnityEngine.UI;
using Renvetra.Localize;
using CodeStage.AntiCheat.ObscuredTypes;

public class RecipeShopItem : MonoBehaviour
{
    public Image Icon;
    public LocalizeLabel Name;
    public Text Price;
    public LocalizeLabel UnlockText;
    public Button BuyButton;
    public GameObject LockPanel;
    public int RecipeId;
    public GameObject ButtonObject;
    public GameObject LearnedIcon;


    private ObscuredInt _price;

    public UnityEngine.Events.UnityAction<int, ObscuredInt> OnClickBuy = (int recipeId, ObscuredInt price) =>
    {

    };

    public void SetData(int id)
    {
        RecipeId = id;
        CheckLevel();
    }

    public void SetVisual(Sprite icon, string name, ObscuredInt price)
    {
        Recipe recipe = GameDataInitiator.Instance.RecipesList.GetRecipe(RecipeId);

        _price = price;
        // The shown name is keyed by the id of the food the recipe produces.
        Name.SetKey("ING_NAME_" + recipe.FoodResultId);
        Icon.sprite = icon;
        Price.text = price + string.Empty;

        CheckMoney();
    }

    public void CheckLevel()
    {
        Recipe recipe = GameDataInitiator.Instance.RecipesList.GetRecipe(RecipeId);

        // The card is locked while the player's level is below the recipe's minimum, and the
        // unlock text shows that level.
        if (PlayerDataController.Instance.PlayerData.Level < recipe.MinLevel)
        {
            UnlockText.SetSuffix(recipe.MinLevel + string.Empty, "UNLOCK_ITEM");
            LockPanel.SetActive(true);
        }
        else
        {
            LockPanel.SetActive(false);
        }
    }

    public void CheckMoney()
    {
        // A price equal to the player's money still allows buying.
        if (_price > PlayerDataController.Instance.PlayerData.Money)
        {
            BuyButton.interactable = false;
        }
        else
        {
            BuyButton.interactable = true;
        }
    }

    public void CheckInventory()
    {
        // A learned recipe swaps the buy button for the learned mark.
        if (PlayerDataController.Instance.Inventory.RecipeUnlock[RecipeId])
        {
            ButtonObject.SetActive(false);
            LearnedIcon.SetActive(true);
        }
        else
        {
            ButtonObject.SetActive(true);
            LearnedIcon.SetActive(false);
        }
    }

    public void Buy()
    {
        OnClickBuy.Invoke(RecipeId, _price);
    }
}
