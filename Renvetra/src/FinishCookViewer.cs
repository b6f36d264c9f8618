/*
 * Shows the diamond cost from the inventory shop's CalculateDiamond beside the player's premium
 * money, rewriting both labels whenever RefreshDiamond is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinishCookViewer : MonoBehaviour {
	public Text NeededDiamondText;
	public Text CurrentDiamondText;
	public Button BuyButton;

	public void RefreshDiamond() {
		var diamond = InventoryShopListener.Instance.InventoryShop.CalculateDiamond();
		NeededDiamondText.text = diamond + string.Empty;
		CurrentDiamondText.text = PlayerDataController.Instance.PlayerData.PremiumMoney + string.Empty;
	}
}
