/*
 * Shows a food gift with its name and quantity, and flies a set of IngredientUIMover icons toward
 * the inventory pop-up. SetGift fills the icons and stores the id and quantity. ViewGift swaps
 * from the elixir panel to the gift panel and starts the staggered fly-out. Each mover's
 * OnItemClaimed, wired in Start, updates the inventory pop-up count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GnomeGiftViewer : MonoBehaviour {
  public GameObject ElixirContainer;
  public GameObject GiftContainer;
  public Image FoodIcon;
  public Renvetra.Localize.LocalizeLabel FoodName;
  public IngredientUIMover[] IconMover;

  private int _giftId;
  private int _addedQty;

  void Start() {
    for (int i = 0; i < IconMover.Length; i++) {
      IconMover[i].OnItemClaimed += TavernUIController.Instance.InventoryPopUpController.UpdateInventoryQty;
    }
  }

  /// <summary>
  /// The tavern controller instance is checked because it can already be gone when this object is
  /// destroyed; unsubscribing is skipped in that case.
  /// </summary>
  void OnDestroy() {
    for (int i = 0; i < IconMover.Length; i++) {
      if (TavernUIController.Instance != null)
        IconMover[i].OnItemClaimed -= TavernUIController.Instance.InventoryPopUpController.UpdateInventoryQty;
    }
  }

  public void SetGift(int id, Sprite icon, string name, int quantity) {
    FoodIcon.sprite = icon;

    for (int i = 0; i < IconMover.Length; i++) {
      IconMover[i].GiftIcon.sprite = icon;
      IconMover[i].SetUpNormalData(id);
    }

    _giftId = id;
    _addedQty = quantity;

    StartCoroutine(SetName(id, quantity));
  }

  IEnumerator SetName(int id, int quantity) {
    yield return new WaitForSeconds(0.1f);
    FoodName.SetSuffix(" x" + quantity.ToString(), "ING_NAME_" + id);
  }

  public void ViewGift() {
    ElixirContainer.SetActive(false);
    GiftContainer.SetActive(true);
    StartCoroutine(AnimateIn());
  }

  public void ViewElixir() {
    ElixirContainer.SetActive(true);
    GiftContainer.SetActive(false);
  }

  IEnumerator AnimateIn() {

    // The inventory already includes the gift, so counting starts from the amount before it. Each
    // icon adds a rounded-up share, capped at the real total. For example, 5 added over 3 icons
    // gives 2 each, so going from 10 to 15 the icons report 12, 14 and 15.
    int currentQty = PlayerDataController.Instance.Inventory.GetIngredientQty(_giftId) - _addedQty;
    int addedQtyPerIcon = (int)Mathf.Ceil((float)_addedQty / IconMover.Length);
    for (int i = 0; i < IconMover.Length; i++) {
      TavernUIController.Instance.InventoryPopUpController.ShowPopUp();

      currentQty += addedQtyPerIcon;
      if (currentQty > PlayerDataController.Instance.Inventory.GetIngredientQty(_giftId)) {
        currentQty = PlayerDataController.Instance.Inventory.GetIngredientQty(_giftId);
      }

      IconMover[i].AnimateOut(currentQty);
      yield return new WaitForSeconds(0.1f);
    }
  }
}
