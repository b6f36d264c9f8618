using Renvetra.Localize;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The kitchen inventory: the ingredient stacks against the slots owned, and the blocker whose
/// expand button offers more slots while they can still be bought.
/// </summary>
public class InventoryViewer : MonoBehaviour
{
    public Text SlotText;
    public Text ItemsText;
    public InventoryBlocker Blocker;

    public void RefreshView()
    {
        PlayerInventory inventory = PlayerDataController.Instance.Inventory;
        SlotText.text = inventory.IngredientInventory.Count + " / " + inventory.IngredientSlot;

        string items = string.Empty;
        foreach (Item item in inventory.IngredientInventory)
        {
            LocalizeKey name = (LocalizeKey)System.Enum.Parse(typeof(LocalizeKey), "ING_NAME_" + item.Id);
            items += Localize.Get(name) + " x" + item.Quantity + "\n";
        }
        ItemsText.text = items;

        // InventoryShop.BuySlot sells slots up to 15 batches.
        InventoryShop shop = InventoryShopListener.Instance.InventoryShop;
        Blocker.ExpandButton.SetActive(inventory.IngredientSlot <= shop.InventorySlotQty * 15);
    }

    /// <summary>
    /// After slots are bought.
    /// </summary>
    public void ExpandPage()
    {
        RefreshView();
        KitchenUIController.Instance.RefreshPrices();
    }
}
