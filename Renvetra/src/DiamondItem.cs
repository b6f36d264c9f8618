using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Renvetra.Localize;

/// <summary>
/// One diamond-priced pack (coins or elixirs) of the market's black market. Its buy button reports
/// Id through OnBuyClicked; the viewer that owns it sets Id, Price and Quantity.
/// </summary>
public class DiamondItem : MonoBehaviour
{
    public Image Icon;
    public GameObject IconPosition;
    public LocalizeLabel ItemName;
    public Text QuantityText;
    public Text PriceText;
    public Button BuyButton;

    public UnityAction<int> OnBuyClicked = a => { };

    [HideInInspector] public int Id;
    [HideInInspector] public int Price;
    [HideInInspector] public int Quantity;

    /// <summary>
    /// The buy button works only while the player has the diamonds for it.
    /// </summary>
    public void CheckDiamond()
    {
        BuyButton.interactable = PlayerDataController.Instance.PlayerData.PremiumMoney >= Price;
    }

    public void SetUpCoin()
    {
        SetUp("COIN");
    }

    public void SetUpElixir()
    {
        SetUp("ELIXIR");
    }

    private void SetUp(string key)
    {
        ItemName.SetKey(key);
        QuantityText.text = "x " + Quantity;
        PriceText.text = Price + "";
    }

    public void ClickBuy()
    {
        OnBuyClicked(Id);
    }
}
