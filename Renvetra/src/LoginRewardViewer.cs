/*
 * Shows the daily login reward calendar and animates the reward just claimed. SetClaimed fills one
 * viewer per configured reward, choosing an icon by bonus type, and hides viewers beyond the
 * reward list. It marks the days up to and including the current one as claimed, shows the days
 * remaining and then starts MoveItem. MoveItem treats the reward as already added to the player's
 * stock. It subtracts the reward from the current balance to get a starting count. It then sends
 * three pooled flying icons, each raising the shown count by an equal rounded-up share, capped at
 * the balance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoginRewardViewer : MonoBehaviour {
    public LoginItemViewer[] Items;
    public Text DaysLeft;
    public Sprite CoinIcon;
    public Sprite CrystalIcon;
    public Sprite ElixirIcon;
    public ObjectPool MoverPool;
    public GameObject TargetPosition;
    /// <summary>
    /// Kept as a float so the quantity division below yields a fraction for CeilToInt instead of
    /// truncating.
    /// </summary>
    private float _movingIconsNumber = 3;

	public void SetClaimed () {
		for (int i = 0; i < Items.Length; i++) {
            if(i < LoginRepo.Instance.LoginItems.Length) {
                // Stays null for any bonus type not matched below.
                Sprite icon = null;
                if (LoginRepo.Instance.LoginItems[i].Type == LoginRepo.LoginBonusType.GEM) {
                    icon = CrystalIcon;
                } else if (LoginRepo.Instance.LoginItems[i].Type == LoginRepo.LoginBonusType.ELIXIR) {
                    icon = ElixirIcon;
                } else if (LoginRepo.Instance.LoginItems[i].Type == LoginRepo.LoginBonusType.COIN) {
                    icon = CoinIcon;
                } else if (LoginRepo.Instance.LoginItems[i].Type ==LoginRepo.LoginBonusType.INGREDIENT) {
                    icon = IngredientResourcesRepository.Instance.GetIngredientSprite(LoginRepo.Instance.LoginItems[i].IngredientId);
                }
                // i + 1 is passed with the reward's type, ingredient id and quantity.
                Items[i].SetUpItem(LoginRepo.Instance.LoginItems[i].Type, i+1, LoginRepo.Instance.LoginItems[i].IngredientId, LoginRepo.Instance.LoginItems[i].Quantity, icon);
            } else {
                Items[i].gameObject.SetActive(false);
            }
		}

		// Day is a zero-based index into the reward list and the loop is inclusive, so Day 2 marks
		// the first three viewers as claimed.
		for (int i = 0; i <= DailyLoginController.Instance.DailyLogin.Day; i++) {
			Items[i].ClaimedIcon.SetActive(true);
            Items[i].ClaimBG.SetActive(true);
		}

		DaysLeft.text = DailyLoginController.Instance.GetDayRemaining () + "";

		StartCoroutine (MoveItem ());
	}
	IEnumerator MoveItem() {
		int currentQty = 0;
		int totalQty = 0;
        Sprite icon = null;
		int currentDay = DailyLoginController.Instance.DailyLogin.Day;
		LoginItem item = LoginRepo.Instance.LoginItems [currentDay];

		// Example: a quantity of 100 gives 100 / 3 = 33.33, rounded up to 34, so the three icons
		// show 34, 68 and then 102 capped to 100.
		int addedQtyPerIcon = Mathf.CeilToInt (item.Quantity / _movingIconsNumber);

		if (item.Type == LoginRepo.LoginBonusType.INGREDIENT) {
		    // Starting count is the stock minus the reward, matching the coin, elixir and gem
		    // branches below.
		    currentQty = PlayerDataController.Instance.Inventory.GetIngredientQty(item.IngredientId) - item.Quantity;
		    totalQty = PlayerDataController.Instance.Inventory.GetIngredientQty(item.IngredientId);
		    icon = IngredientResourcesRepository.Instance.GetIngredientSprite(item.IngredientId);
		} else if (item.Type == LoginRepo.LoginBonusType.COIN) {
			icon = CoinIcon;
			currentQty = PlayerDataController.Instance.PlayerData.Money - item.Quantity;
			totalQty = PlayerDataController.Instance.PlayerData.Money;
		} else if (item.Type == LoginRepo.LoginBonusType.ELIXIR) {
			icon = ElixirIcon;
			currentQty = PlayerDataController.Instance.PlayerEnergy.Elixir - item.Quantity;
			totalQty = PlayerDataController.Instance.PlayerEnergy.Elixir;
		} else if (item.Type == LoginRepo.LoginBonusType.GEM) {
			icon = CrystalIcon;
			currentQty = PlayerDataController.Instance.PlayerData.PremiumMoney - item.Quantity;
			totalQty = PlayerDataController.Instance.PlayerData.PremiumMoney;
		}

		// Short pause before the first icon flies.
		yield return new WaitForSeconds (0.5f);
		for (int i = 0; i < _movingIconsNumber; i++) {

			// show popup
			TavernUIController.Instance.InventoryPopUpController.ShowPopUp();

			// flying icon animation
			IngredientUIMover iconMover = MoverPool.GetPooledObject().GetComponent<IngredientUIMover>();
			currentQty += addedQtyPerIcon;
			// The cap keeps the last icon from showing more than the real balance when the shares
			// overshoot.
			if (currentQty > totalQty) {
				currentQty = totalQty;
			}
            iconMover.gameObject.SetActive(true);
			// Each icon starts at the viewer of the day just claimed and flies toward
			// TargetPosition.
			iconMover.gameObject.transform.position = Items[currentDay].gameObject.transform.position;
			iconMover.InventoryPosition = TargetPosition;
			iconMover.GiftIcon.sprite = icon;
			iconMover.SetUpNormalData(item.IngredientId);
			iconMover.OnItemClaimed += TavernUIController.Instance.InventoryPopUpController.UpdateInventoryQty;
			// Each icon carries the running count, so the shown quantity climbs step by step to
			// the final balance.
			iconMover.AnimateOut(currentQty);

			// Staggers the icons by a tenth of a second.
			yield return new WaitForSeconds (0.1f);
		}
    }
}
