using System.Collections;
using Renvetra.Localize;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One drop slot of a prize panel: the item's icon and quantity, and the icons that fly into the
/// inventory when the prize is played.
/// </summary>
public class RandomDropViewer : MonoBehaviour
{
    public Image Icon;
    public LocalizeLabel ItemName;
    public Text QuantityText;
    public IngredientUIMover[] IconMover;

    private int _itemId;
    private int _quantity;

    public void SetItem(int id)
    {
        _itemId = id;
        Ingredient item = GameDataInitiator.Instance.IngredientsList.GetIngredient(id);
        Sprite icon = IngredientResourcesRepository.Instance.GetIngredientSprite(item.SpriteId);
        Icon.sprite = icon;
        ItemName.SetKey("ING_NAME_" + id);

        for (int i = 0; i < IconMover.Length; i++)
        {
            IconMover[i].GiftIcon.sprite = icon;
            IconMover[i].SetUpNormalData(id);
        }
    }

    public void SetQuantity(int quantity)
    {
        _quantity = quantity;
        QuantityText.text = "x" + quantity;
    }

    public void StartMoving(InventoryPopUpController inventPopUp)
    {
        StartCoroutine(AnimateIn(inventPopUp));
    }

    /// <summary>
    /// The inventory already holds the drop, so the count shown starts below it by the quantity
    /// and each icon steps it up, as the gnome's gift does.
    /// </summary>
    IEnumerator AnimateIn(InventoryPopUpController inventPopUp)
    {
        int total = PlayerDataController.Instance.Inventory.GetIngredientQty(_itemId);
        int currentQty = total - _quantity;
        int addedQtyPerIcon = (int)Mathf.Ceil((float)_quantity / IconMover.Length);
        for (int i = 0; i < IconMover.Length; i++)
        {
            inventPopUp.ShowPopUp();

            currentQty += addedQtyPerIcon;
            if (currentQty > total)
            {
                currentQty = total;
            }
            IconMover[i].gameObject.SetActive(true);
            IconMover[i].AnimateOut(currentQty);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
