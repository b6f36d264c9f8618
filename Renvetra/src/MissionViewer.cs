/*
 * Shows the current main order: the monster avatar, dungeon background, dish icons and the needed
 * ingredients with their quantities. It waits for OrderController to load before its first
 * RefreshView, which rebuilds only when the main order id changes. RefreshIngredient then marks
 * each needed ingredient the player holds enough of, using the order id that RefreshView stored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MissionViewer : MonoBehaviour {
  public Image MonsterIcon;
  public Image DungeonBG;
  public Image[] DishIcons;
  public OfferItem[] NeededDishes;
  public MonsterBookRepo MonsterRepo;
  public DungeonPreviewRepo DungeonRepo;

  /// <summary>
  /// Starting at -1 forces the first RefreshView to build the view. RefreshIngredient indexes
  /// MainOrders with this value, so RefreshView must have run first.
  /// </summary>
  private int _mainOrderId = -1;

  void Start() {
    StartCoroutine(WaitInit());
  }

  IEnumerator WaitInit() {
    yield return new WaitUntil(() => OrderController.Instance.IsLoaded);
    RefreshView();
  }

  public void RefreshView() {
    if (_mainOrderId == OrderController.Instance.MyRestaurant.MainOrderId) {
      return;
    }

    int orderId = (int)OrderController.Instance.MyRestaurant.MainOrderId;
    _mainOrderId = orderId;

    MonsterIcon.sprite = MonsterRepo.GetAvatar(orderId);
    DungeonBG.sprite = DungeonRepo.GetPreview(orderId);

    // IngredientIds and IngredientQty are read by the same index, so entry i of each describes one
    // needed ingredient.
    Order mainOrder = GameDataInitiator.Instance.OrderList.MainOrders[orderId];
    for (int i = 0; i < DishIcons.Length; i++) {
      if (i < mainOrder.IngredientIds.Length) {
        DishIcons[i].gameObject.SetActive(true);
        DishIcons[i].sprite = IngredientResourcesRepository.Instance.GetIngredientSprite((int)mainOrder.IngredientIds[i]);
      } else {
        DishIcons[i].gameObject.SetActive(false);
      }
    }

    for (int i = 0; i < NeededDishes.Length; i++) {
      if (i < mainOrder.IngredientIds.Length) {
        NeededDishes[i].gameObject.SetActive(true);
        NeededDishes[i].GiftName.SetKey("ING_NAME_" + mainOrder.IngredientIds[i]);
        NeededDishes[i].GiftyQty.text = "x " + mainOrder.IngredientQty[i];
        NeededDishes[i].GiftIcon.sprite = IngredientResourcesRepository.Instance.GetIngredientSprite((int)mainOrder.IngredientIds[i]);
      } else {
        NeededDishes[i].gameObject.SetActive(false);
      }
    }
  }

  public void RefreshIngredient() {
    Order mainOrder = GameDataInitiator.Instance.OrderList.MainOrders[_mainOrderId];
    for (int i = 0; i < NeededDishes.Length; i++) {
      if (i < mainOrder.IngredientIds.Length) {
        // DetailContainer shows only when the held amount meets the need. With 3 required, holding
        // 3 shows it and holding 2 hides it.
        if (PlayerDataController.Instance.Inventory.GetIngredientQty((int)mainOrder.IngredientIds[i]) >= mainOrder.IngredientQty[i]) {
          NeededDishes[i].DetailContainer.SetActive(true);
        } else {
          NeededDishes[i].DetailContainer.SetActive(false);
        }
      } else {
        NeededDishes[i].gameObject.SetActive(false);
      }
    }
  }
}
