/*
 * Shows a hunted ingredient and flies IngredientUIMover icons to the inventory pop-up.
 * SetHunterGift takes the sprite by the ingredient's SpriteId, primes every mover with the
 * ingredient Id, and starts AnimateIn with the base plus bonus drop quantity. Each mover's
 * OnItemClaimed is hooked to the inventory pop-up count in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class HunterGiftViewer : MonoBehaviour {
  public Image BG;
  public Image Monster;
  public Image IngredientIcon;
  public Renvetra.Localize.LocalizeLabel IngredientName;
  public IngredientUIMover[] IconMover;

  void Start() {
    for (int i = 0; i < IconMover.Length; i++) {
      IconMover[i].OnItemClaimed += TavernUIController.Instance.InventoryPopUpController.UpdateInventoryQty;
    }
  }

  void OnDestroy() {
    for (int i = 0; i < IconMover.Length; i++) {
      if (TavernUIController.Instance != null)
        IconMover[i].OnItemClaimed -= TavernUIController.Instance.InventoryPopUpController.UpdateInventoryQty;
    }
  }

  public void SetHunterGift(Ingredient ingredient) {
    Sprite icon = IngredientResourcesRepository.Instance.GetIngredientSprite((int)ingredient.SpriteId);
    IngredientIcon.sprite = icon;

    for (int i = 0; i < IconMover.Length; i++) {
      IconMover[i].GiftIcon.sprite = icon;
      IconMover[i].SetUpNormalData((int)ingredient.Id);
    }

    StartCoroutine(
      AnimateIn((int)ingredient.Id, (int)ingredient.BaseDropQty + (int)ingredient.BonusDropQty)
      );
  }

  /// <summary>
  /// The name label is set after 0.1 seconds and the icons start 0.3 seconds later. Each icon adds
  /// a rounded-up share, capped at the inventory total. For example, 7 added over 2 icons gives 4
  /// each, so going from 20 to 27 the icons report 24 and 27.
  /// </summary>
  IEnumerator AnimateIn(int giftId, int addedQty) {
    yield return new WaitForSeconds(0.1f);
    IngredientName.SetSuffix(" x" + addedQty.ToString(), "ING_NAME_" + giftId);
    yield return new WaitForSeconds(0.3f);

    int currentQty = PlayerDataController.Instance.Inventory.GetIngredientQty(giftId) - addedQty;
    int addedQtyPerIcon = (int)Mathf.Ceil((float)addedQty / IconMover.Length);
    for (int i = 0; i < IconMover.Length; i++) {
      TavernUIController.Instance.InventoryPopUpController.ShowPopUp();

      currentQty += addedQtyPerIcon;
      if (currentQty > PlayerDataController.Instance.Inventory.GetIngredientQty(giftId)) {
        currentQty = PlayerDataController.Instance.Inventory.GetIngredientQty(giftId);
      }

      IconMover[i].AnimateOut(currentQty);
      yield return new WaitForSeconds(0.1f);
    }
  }
}
