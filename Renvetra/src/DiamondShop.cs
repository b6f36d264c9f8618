using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The diamond shop panel: diamond packs bought with real money through IAP. Opened from every
/// "not enough diamonds" path.
/// </summary>
public class DiamondShop : MonoBehaviour
{
    private static DiamondShop _instance;
    public static DiamondShop Instance
    {
        get { return _instance; }
    }

    public GameObject ShopPanel;
    /// <summary>Slot i shows pack i of MyIAP.DiamondPacks.</summary>
    public Text[] PackQuantities;
    public Text[] PackPrices;

    public MyIAP IAP;

    public bool IsUIOpened
    {
        get { return ShopPanel.activeSelf; }
    }

    void Awake()
    {
        _instance = this;
        IAP = new MyIAP();
        IAP.Init();
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    IEnumerator Start()
    {
        yield return new WaitUntil(() => IAP.IsInit);

        for (int i = 0; i < PackPrices.Length && i < MyIAP.DiamondPacks.Length; i++)
        {
            PackQuantities[i].text = "x " + MyIAP.DiamondPacks[i];
            PackPrices[i].text = IAP.GetDiamondPrice(i);
        }
    }

    /// <summary>
    /// Opens the shop if hidden, otherwise closes it.
    /// </summary>
    public void DisplayShop()
    {
        ShopPanel.SetActive(!ShopPanel.activeSelf);
    }

    /// <summary>
    /// Back key: closes the shop and takes the key press when it is open.
    /// </summary>
    public bool CheckOpenUI()
    {
        if (ShopPanel.activeSelf)
        {
            DisplayShop();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Pack button: buys pack id with real money.
    /// </summary>
    public void BuyDiamond(int id)
    {
        IAP.BuyDiamond(id);
    }
}
