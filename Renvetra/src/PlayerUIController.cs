using UnityEngine;

/// <summary>
/// The player's HUD panels shared by the tavern, kitchen and floor selection: settings, voucher,
/// special offer, wardrobe and starter pack. Each Display* toggles its panel, as the HUD buttons
/// and the panels' close buttons call them.
/// </summary>
public class PlayerUIController : MonoBehaviour
{
    private static PlayerUIController _instance;
    public static PlayerUIController Instance
    {
        get { return _instance; }
    }

    public GameObject SettingPanel;
    public GameObject VoucherPanel;
    public GameObject VoucherGiftPanel;
    public GameObject OfferPanel;
    public GameObject OfferGiftPanel;
    public GameObject CostumePanel;
    public GameObject StarterPackPanel;

    public VoucherGiftViewer VoucherGiftViewer;
    public OfferItemViewer OfferItemViewer;
    public OfferGiftViewer OfferGiftViewer;
    public CostumeViewer CostumeViewer;
    public StarterPackViewer StarterPackViewer;

    private WaitingStatus _offerStatus;

    /// <summary>
    /// Whether the special offer still waits to pop up (Waiting), should pop up now (Showing) or
    /// not at all (Disable); the pop-up queue reads it.
    /// </summary>
    public WaitingStatus OfferStatus
    {
        get { return _offerStatus; }
    }

    public bool IsUIOpened
    {
        get
        {
            return SettingPanel.activeSelf || VoucherPanel.activeSelf || VoucherGiftPanel.activeSelf
                || OfferPanel.activeSelf || OfferGiftPanel.activeSelf || CostumePanel.activeSelf
                || StarterPackPanel.activeSelf;
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Debug.Log("Instance already exist, destroying object");
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    /// <summary>
    /// Back key: closes the topmost open panel and returns true, or returns false when none is open.
    /// </summary>
    public bool CheckOpenUI()
    {
        GameObject[] panels = { VoucherGiftPanel, OfferGiftPanel, VoucherPanel, OfferPanel, StarterPackPanel, CostumePanel, SettingPanel };
        foreach (GameObject panel in panels)
        {
            if (panel.activeSelf)
            {
                panel.SetActive(false);
                return true;
            }
        }
        return false;
    }

    public void SetOfferStatus(WaitingStatus status)
    {
        _offerStatus = status;
    }

    public void DisplaySetting()
    {
        Toggle(SettingPanel);
    }

    public void DisplayVoucher()
    {
        Toggle(VoucherPanel);
    }

    public void DisplayVoucherGift()
    {
        Toggle(VoucherGiftPanel);
    }

    public void DisplayOffer()
    {
        Toggle(OfferPanel);
    }

    public void DisplayOfferGift()
    {
        Toggle(OfferGiftPanel);
    }

    public void DisplayCostume()
    {
        if (Toggle(CostumePanel))
        {
            // Built on first open; later opens show what was bought or equipped elsewhere.
            if (CostumeViewer.IsLoaded)
                CostumeViewer.RefreshView();
            else
                CostumeViewer.InitData();
        }
    }

    public void DisplayStarterPack()
    {
        Toggle(StarterPackPanel);
    }

    private bool Toggle(GameObject panel)
    {
        bool isShown = !panel.activeSelf;
        panel.SetActive(isShown);
        return isShown;
    }
}
