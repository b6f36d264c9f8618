/*
 * Sells coin packs for premium currency, with pack sizes that grow with player level. Start sizes
 * Items to the number of diamond tiers and starts a coroutine that waits until player data is
 * loaded. A level bracket then picks a base amount, and UpdatePrice fills one BMItem per tier with
 * its diamond cost and a rounded coin quantity. IsLoaded turns true only after that. Buy checks
 * the index and the diamond balance, then credits coins, debits diamonds and reports the purchase.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class BMItem {
	/// <summary>
	/// Amount of goods the player receives for one purchase of this item.
	/// </summary>
	public ObscuredInt Quantity;
	public ObscuredInt DiamondPrice;
}
public class CoinShopController : MonoBehaviour {
	public ObscuredInt BasePrice = 15000;
	public ObscuredInt[] DiamondNeeded = {50, 200, 500, 1000};
	public ObscuredFloat[] PriceMultiplier = {1, 4.2f, 12.6f, 32.5f};
	public BMItem[] Items;
	private bool _isLoaded;
	public bool IsLoaded {
		get { 
			return _isLoaded;
		}
	}

	// Use this for initialization
	void Start () {
		Items = new BMItem[DiamondNeeded.Length];
		StartCoroutine (WaitInit ());
	}

	IEnumerator WaitInit() {
		yield return new WaitUntil (() => PlayerDataController.Instance.IsLoaded);

		ObscuredInt level = PlayerDataController.Instance.PlayerData.Level;
		// Each bracket of ten levels adds to the base price, topping out above level 50; level 25
		// falls in the third branch, so the base is 15000 + 4000 = 19000.
		if(level <= 10){
			UpdatePrice(BasePrice);
		} else if(level <= 20){
			UpdatePrice(BasePrice+3000);
		} else if(level <= 30){
			UpdatePrice(BasePrice+4000);
		} else if(level <= 40){
			UpdatePrice(BasePrice+5000);
		} else if(level <= 50){
			UpdatePrice(BasePrice+6000);
		} else {
			UpdatePrice(BasePrice+7000);
		}

		_isLoaded = true;
	}

	private void UpdatePrice(ObscuredInt basePrice){
		for (int i = 0; i < Items.Length; i++) {
			if(i < Items.Length){
				Items[i] = new BMItem();
				Items[i].DiamondPrice = DiamondNeeded[i];
				// Rounded to the coin, as 4.2f is not exact: level 15 gives 18000 * 4.2 = 75600 coins
				// for the second pack.
				Items[i].Quantity = Mathf.RoundToInt(basePrice * PriceMultiplier[i]);
			}
		}
	}

	public void Buy(int index) {
        // Nothing happens when the player holds fewer diamonds than the pack costs.
        if (index < Items.Length && PlayerDataController.Instance.PlayerData.PremiumMoney >= Items[index].DiamondPrice) {
            PlayerDataController.Instance.PlayerData.AddMoney(Items[index].Quantity);
            // The price is negated, so adding it lowers the premium balance by the pack's cost.
            PlayerDataController.Instance.PlayerData.AddPremiumMoney((ObscuredInt)(-Items[index].DiamondPrice));
            MyAnalytics.Instance.SendBuyCoin(Items[index].Quantity);
        }
	}
}
