/*
 * Shows and pays the diamond cost of force-cooking one recipe. SetRecipe should run before
 * RefreshDiamond or ApproveForceCook, which otherwise use recipe id 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForceCookViewer : MonoBehaviour {
	public Text NeededDiamondText;
	public Text CurrentDiamondText;
	public Button BuyButton;

	private int _recipeId;

	public void SetRecipe(int recipeId) {
		_recipeId = recipeId;
	}

	public void RefreshDiamond() {
		var diamond = (int) InventoryShopListener.Instance.InventoryShop.CalculateForceCook(_recipeId);
		NeededDiamondText.text = diamond + string.Empty;
		CurrentDiamondText.text = PlayerDataController.Instance.PlayerData.PremiumMoney + string.Empty;
	}

	public void ApproveForceCook() {
		var approve = InventoryShopListener.Instance.InventoryShop.BuyForceCook(_recipeId);
		// Both kitchen views are redrawn whether or not the purchase succeeded.
		KitchenUIController.Instance.DisplayForceCook();
		KitchenUIController.Instance.DisplayPlayerRecipe();

		// A false result from BuyForceCook opens the diamond shop.
		if (!approve) {
			DiamondShop.Instance.DisplayShop();
		}
	}
}
