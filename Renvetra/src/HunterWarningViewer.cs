/*
 * Compares the player's level with the unlock level of the first hunter dungeon. Below it, only
 * the level warning shows; otherwise the buy warning and button show. GoToCartographer stores a
 * flag in local storage and opens the market scene.
 */
using UnityEngine;

public class HunterWarningViewer : MonoBehaviour {
  public GameObject WarningLevel;
  public GameObject WarningBuy;
  public GameObject BuyButton;

  public void SetWarning() {
    if (PlayerDataController.Instance.PlayerData.Level >= GameDataInitiator.Instance.HunterDungeonList.HunterDungeons[0].UnlockLevel) {
      WarningLevel.SetActive(false);
      WarningBuy.SetActive(true);
      BuyButton.SetActive(true);
    } else {
      WarningLevel.SetActive(true);
      WarningBuy.SetActive(false);
      BuyButton.SetActive(false);
    }
  }

  public void GoToCartographer() {
    LocalStorageRepository.SetInt("mr_sc_map", 1);
    SceneController.Instance.MoveToMarket();
  }
}
