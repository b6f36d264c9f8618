/*
 * Fills the diamond-for-coin shop slots once the coin shop data reports loaded. It then opens the
 * shared confirm dialog for a chosen pack and animates coins after a purchase.
 */
using UnityEngine;
using System.Collections;

public class CoinShopViewer : MonoBehaviour
{
	public CoinShopController CoinShop;

	public DiamondItem[] Items;

	void Start ()
	{
		StartCoroutine( WaitInit() );
	}

	private IEnumerator WaitInit()
	{
		// Polled every frame until loaded. Slot i then takes pack i's diamond price and quantity,
		// and slots beyond the pack list are hidden.
		yield return new WaitUntil(() => CoinShop.IsLoaded );

		for (int i = 0; i < Items.Length; i++)
		{
            if (i < CoinShop.Items.Length)
            {
                Items[i].gameObject.SetActive(true);

                Items[i].Id = i;
                Items[i].Price = (int) CoinShop.Items[i].DiamondPrice;
                Items[i].Quantity = (int) CoinShop.Items[i].Quantity;
                Items[i].OnBuyClicked += ShowConfirm;

                Items[i].CheckDiamond();
                Items[i].SetUpCoin();
            }
            else
            {
                Items[i].gameObject.SetActive(false);
            }
		}
	}

	/// <summary>
	/// The id argument is not read; every visible slot rechecks affordability.
	/// </summary>
	public void RefreshData(int id)
	{
		for (int i = 0; i < Items.Length; i++)
		{
			if(i < CoinShop.Items.Length)
            {
                Items[i].gameObject.SetActive(true);
                Items[i].CheckDiamond();
            }
			else
            {
                Items[i].gameObject.SetActive(false);
            }
		}
	}

	public void AnimateCoin(int id)
	{
		if(id >= Items.Length)
			return;

		CoinAnimator.Instance.AnimateCoinIn(Items[id].IconPosition.transform.position);
	}

	/// <summary>
	/// Type 1 tells ConfirmViewer.Buy to route the purchase to the coin shop with this slot index.
	/// </summary>
	private void ShowConfirm(int id)
	{
		MarketUIController.Instance.ConfirmViewer.SetUp(
			Items[id].Icon.sprite,
			"x " + Items[id].Quantity,
			Items[id].Price + "",
			1,
			id
		);
		MarketUIController.Instance.DisplayConfirm();
	}
}
