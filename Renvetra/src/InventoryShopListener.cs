/*
 * A scene-wide singleton that relays purchase requests to the assigned InventoryShop and then
 * refreshes kitchen or inventory views. If a purchase fails, it opens the diamond shop instead.
 * Awake registers only the first instance.
 */
using UnityEngine;

public class InventoryShopListener : MonoBehaviour {
  #region INSTANCE
  private static InventoryShopListener _instance;
  public static InventoryShopListener Instance
  {
      get
      {
          if (_instance == null)
          {
              Debug.Log("Inventory Shop Listener not init");
          }
          return _instance;
      }
  }

  private void Awake() {
    if (_instance == null) {
      _instance = this;
    }
    else {
      Debug.Log("Instance already exist, destroying object");
      // Destroy(this) removes only this component, not its GameObject.
      Destroy(this);
    }
  }

     void OnDestroy() {
      // Only the registered instance clears the static field, so a destroyed duplicate leaves the
      // live one in place.
      if (_instance == this) {
         _instance = null;
      }
     }
  #endregion

  public InventoryShop InventoryShop;

  public void BuyInventorySlot() {
    bool bought = InventoryShop.BuySlot();
    if (bought) {
      KitchenUIController.Instance.InventoryViewer.ExpandPage();
    }
    else {
      DiamondShop.Instance.DisplayShop();
    }
  }

  public void BuyStoveSlot() {
    bool bought = InventoryShop.BuyBoilStoveSlot();

    if (bought) {
      Debug.Log("Stove bought");
      KitchenController.Instance.UpdateStoves();
    }
    else {
      DiamondShop.Instance.DisplayShop();
    }
  }

  public void BuyFinishCook() {
    bool success = InventoryShop.BuyFinishCook();

    // A successful purchase triggers no further calls from here.
    if (!success) {
      KitchenUIController.Instance.DisplayFinishCook();
      DiamondShop.Instance.DisplayShop();
    }
  }

}
