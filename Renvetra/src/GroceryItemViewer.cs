/*
 * Drives one grocery card: an ingredient's icon, name, bundle price and quantity, a level lock,
 * and a set of IngredientUIMover icons that fly to the inventory on purchase. SetData assigns the
 * ingredient and primes the movers, InitMover aims them, and SetVisual fills in the price, which
 * CheckMoney then keeps in step with the discount aura. Buy checks inventory space, launches the
 * fly-in animation and raises OnClickBuy so the owner can carry out the purchase.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Renvetra.Localize;
using UnityEngine.Events;
using System.Collections;

public class GroceryItemViewer : MonoBehaviour{

    public Image Icon;
    public LocalizeLabel Name;
    public Text Price;
    public Text Quantity;
    public LocalizeLabel UnlockText;
    public Button BuyButton;
    public GameObject LockPanel;
    public int IngredientId;
    public IngredientUIMover[] Mover;

    private ObscuredInt _price;
    private ObscuredInt _quantity;

    /// <summary>
    /// The undiscounted price is kept separately so every recalculation starts from it and
    /// discounts never stack.
    /// </summary>
    private ObscuredInt _originalPrice;

    public UnityAction<ObscuredInt, ObscuredInt, ObscuredInt> OnClickBuy = delegate (ObscuredInt ingredientId, ObscuredInt price, ObscuredInt quantity)
    {
    };

    public void SetData(int id)
    {
        IngredientId = id;
        CheckLevel();
        for (int i = 0; i < Mover.Length; i++)
        {
            // Records each mover's rest pose and the ingredient id it will report when it lands.
            Mover[i].SetUpNormalData(IngredientId);
        }
    }

    public void InitMover(GameObject target)
    {
        for (int i = 0; i < Mover.Length; i++)
        {
            Mover[i].InventoryPosition = target;
            Mover[i].OnItemClaimed += MarketUIController.Instance.InventPopUp.UpdateInventoryQty;
        }
    }

    public void SetVisual(Sprite icon, string name, ObscuredInt price, ObscuredInt quantity)
    {
        Icon.sprite = icon;
        Name.SetKey("ING_NAME_" + IngredientId);
        Quantity.text = quantity + string.Empty;
        for (int i = 0; i < Mover.Length; i++)
        {
            Mover[i].GiftIcon.sprite = icon;
            Mover[i].gameObject.SetActive(false);
        }

        _originalPrice = price;
        _price = price;
        float discount = PlayerDataController.Instance.GetEffectAura(TailorList.TailorType.KitchenSales);
        if (discount > 0)
        {
            // Example: an original price of 99 with a 0.15 discount gives 99 - 14.85 = 84.15,
            // which is truncated to 84.
            _price = (int)((int)_originalPrice - ((int)_originalPrice * discount));
        }
        Price.text = _price + string.Empty;
        _quantity = quantity;
        CheckMoney();
    }

    public void CheckLevel()
    {
        Ingredient ingredient = GameDataInitiator.Instance.IngredientsList.GetIngredient(IngredientId);
        // This only ever turns the lock panel on; a card whose level requirement is met keeps
        // whatever state the panel already had.
        if (PlayerDataController.Instance.PlayerData.Level < ingredient.UnlockShopLevel)
        {
            UnlockText.SetSuffix(ingredient.UnlockShopLevel + string.Empty, "UNLOCK_ITEM");
            LockPanel.SetActive(true);
        }
    }

    public void CheckMoney()
    {
        float discount = PlayerDataController.Instance.GetEffectAura(TailorList.TailorType.KitchenSales);
        if (discount > 0)
        {
            _price = (int)((int)_originalPrice - ((int)_originalPrice * discount));
        }
        else
        {
            _price = _originalPrice;
        }

        Price.text = _price + string.Empty;
        if (_price > PlayerDataController.Instance.PlayerData.Money)
        {
            BuyButton.interactable = false;
        }
        else
        {
            BuyButton.interactable = true;
        }
    }

    public void Buy()
    {
        bool hasEmpty = PlayerDataController.Instance.Inventory.CheckInventoryCapacity();
        if (!hasEmpty)
        {
            // With no free slot, nothing is animated or charged.
            GeneralUIController.Instance.ShowFullInventoryWarning(true);
            return;
        }

        // The starting count is read before OnClickBuy runs, so the animation counts up from the
        // pre-purchase quantity.
        StartCoroutine(AnimateIn(PlayerDataController.Instance.Inventory.GetIngredientQty(IngredientId)));
        OnClickBuy(IngredientId, _price, _quantity);
    }

    private IEnumerator AnimateIn(int initQty)
    {
        // Each mover shows two more than the one before it: starting from 5 owned, the movers
        // report 7, 9, 11 and so on, and they launch 0.05 seconds apart.
        int qty = initQty + 2;
        for (int i = 0; i < Mover.Length; i++)
        {
            MarketUIController.Instance.InventPopUp.ShowPopUp();
            Mover[i].gameObject.SetActive(true);
            Mover[i].AnimateOut(qty);
            qty += 2;
            yield return new WaitForSeconds(0.05f);
        }
    }
}
