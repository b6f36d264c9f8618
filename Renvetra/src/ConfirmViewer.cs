/*
 * Holds one pending premium purchase for the confirm dialog and, on Buy, routes it by type to the
 * matching shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmViewer : MonoBehaviour
{
	public Image ItemIcon;
	public Text ItemQty;
	public Text Price;

	/// <summary>
	/// Type picks the shop: 0 elixir, 1 coin, 2 costume, 3 fairy skin. Index means whatever that
	/// shop's buy call expects.
	/// </summary>
	private int _type;
	private int _index;

	public void SetUp( Sprite icon , string qty , string price , int type , int index)
	{
		ItemIcon.sprite = icon;
		ItemQty.text = qty;
		Price.text = price;
		_type = type;
		_index = index;
	}

	public void Buy()
	{
        // The price is read back from the displayed text, so SetUp must receive a plain integer
        // string or int.Parse throws. With too little premium money nothing happens.
        if( PlayerDataController.Instance.PlayerData.PremiumMoney >= int.Parse(Price.text) )
		{
			if( _type == 0 )
			{
				MarketUIController.Instance.ElixirViewer.ElixirsShop.Buy( _index );
				MarketUIController.Instance.ElixirViewer.RefreshData( _index );
                MarketUIController.Instance.ElixirViewer.AnimateElixirIn( _index );
			}
			else if( _type == 1 )
			{
				MarketUIController.Instance.CoinViewer.CoinShop.Buy( _index );
				MarketUIController.Instance.CoinViewer.RefreshData( _index );
                MarketUIController.Instance.CoinViewer.AnimateCoin( _index );
            }
			else if( _type == 2 )
            {
				MarketUIController.Instance.CostumeViewer.BuyCostume( _index );
			}
            else if( _type == 3 )
            {
                MarketUIController.Instance.CostumeViewer.BuyFairySkin( _index );
            }

            MarketUIController.Instance.DisplayConfirm();
		}
    }
}
