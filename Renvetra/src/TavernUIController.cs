using UnityEngine;

/// <summary>
/// The tavern's panels. Each Display* toggles its panel, as the scene's buttons and the panels'
/// close buttons call them. It also hands the tavern's waiting pop-ups (rate us, the Facebook
/// login offer, the special offer) to the pop-up queue and fills the daily login panel when the
/// queue opens it.
/// </summary>
public class TavernUIController : MonoBehaviour
{
    private static TavernUIController _instance;
    public static TavernUIController Instance
    {
        get { return _instance; }
    }

    public InventoryPopUpController InventoryPopUpController;
    public AdsGiftViewer AdsGiftViewer;
    public GnomeGiftViewer GnomeGiftViewer;
    public RecipeGiftViewer RecipeGiftViewer;
    public NoEnergyViewer NoEnergyViewer;
    public LoginRewardViewer LoginRewardViewer;
    public TavernTutorialController TutorialController;

    public GameObject AdsConfirmPanel;
    public GameObject AdsGiftPanel;
    public GameObject GnomeGiftPanel;
    public GameObject RecipeGiftPanel;
    public GameObject HunterSelectionPanel;
    public GameObject MapSelectedPanel;
    public GameObject HunterWaitingPanel;
    public GameObject HunterWarningPanel;
    public GameObject HunterGiftPanel;
    public GameObject NoEnergyPanel;
    public GameObject RateUsPanel;
    public GameObject DailyLoginPanel;

    private bool _isLoginShown;

    public bool IsUIOpened
    {
        get
        {
            GameObject[] panels = { AdsConfirmPanel, AdsGiftPanel, GnomeGiftPanel, RecipeGiftPanel, HunterSelectionPanel,
                MapSelectedPanel, HunterWaitingPanel, HunterWarningPanel, HunterGiftPanel, NoEnergyPanel, RateUsPanel, DailyLoginPanel };
            // The tutorials are left out: theirs holds the tavern busy from the start of a new game,
            // which would keep the opening story from ever starting.
            foreach (GameObject panel in panels)
            {
                if (panel.activeSelf)
                    return true;
            }
            return false;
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

    private void Update()
    {
        if (RateUsController.Instance.status == WaitingStatus.Showing)
        {
            RateUsController.Instance.status = WaitingStatus.Disable;
            PopUpQueue.Instance.ShowPopUp(PopUpType.RateUs);
        }

        if (FBLoginViewer.status == WaitingStatus.Showing)
        {
            FBLoginViewer.status = WaitingStatus.Disable;
            PopUpQueue.Instance.ShowPopUp(PopUpType.FBLogin);
        }

        if (PlayerUIController.Instance.OfferStatus == WaitingStatus.Showing)
        {
            PlayerUIController.Instance.SetOfferStatus(WaitingStatus.Disable);
            PopUpQueue.Instance.ShowPopUp(PopUpType.Offer);
        }

        // The queue only opens the login panel; its grid is filled the moment it shows.
        if (DailyLoginPanel.activeSelf && !_isLoginShown)
        {
            _isLoginShown = true;
            LoginRewardViewer.SetClaimed();
        }
    }

    public void DisplayAdsConfirm()
    {
        Toggle(AdsConfirmPanel);
    }

    public void DisplayAdsGift()
    {
        Toggle(AdsGiftPanel);
    }

    public void DisplayGnomeGift()
    {
        Toggle(GnomeGiftPanel);
    }

    public void DisplayRecipeGift()
    {
        Toggle(RecipeGiftPanel);
    }

    public void DisplayHunterSelection()
    {
        Toggle(HunterSelectionPanel);
    }

    public void DisplayMapSelected()
    {
        Toggle(MapSelectedPanel);
    }

    public void DisplayHunterWaiting()
    {
        Toggle(HunterWaitingPanel);
    }

    public void DisplayHunterWarning()
    {
        Toggle(HunterWarningPanel);
    }

    public void DisplayHunterGift()
    {
        Toggle(HunterGiftPanel);
    }

    public void DisplayNoEnergy()
    {
        if (Toggle(NoEnergyPanel))
        {
            NoEnergyViewer.RefreshView();
            if (LocalStorageRepository.GetInt("mr_elixir_tutorial", 0) != 1)
            {
                TutorialController.LoadElixirTutorial();
            }
        }
    }

    public void DisplayRateUs()
    {
        Toggle(RateUsPanel);
    }

    public void DisplayDailyLogin()
    {
        Toggle(DailyLoginPanel);
    }

    private bool Toggle(GameObject panel)
    {
        bool isShown = !panel.activeSelf;
        panel.SetActive(isShown);
        return isShown;
    }
}
