/*
 * Spends premium currency on elixir packs from the public Items array: Buy checks the index and
 * the diamond balance, credits elixir, debits the price and reports the purchase.
 */
using UnityEngine;

public class ElixirShopController : MonoBehaviour {
	public BMItem[] Items;

	public void Buy(int index) {
        if (index < Items.Length && PlayerDataController.Instance.PlayerData.PremiumMoney >= Items[index].DiamondPrice) {
            PlayerDataController.Instance.PlayerEnergy.AddElixir(Items[index].Quantity);
            PlayerDataController.Instance.PlayerData.AddPremiumMoney((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(-Items[index].DiamondPrice));
            MyAnalytics.Instance.SendBuyElixir(Items[index].Quantity);
        }
    }
}
