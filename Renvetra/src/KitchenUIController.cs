using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Kitchen scene singleton holding the kitchen's panels and viewers. Each Display method toggles
/// its panel and fills it when it opens.
/// </summary>
public class KitchenUIController : MonoBehaviour
{
    #region Singleton
    private static KitchenUIController _instance;
    public static KitchenUIController Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.Log("Kitchen UI Controller not init");
            }
            return _instance;
        }
    }
    #endregion

    #region UI Holder
    public GameObject PlayerRecipePanel;
    public GameObject HintPanel;
    public GameObject ForceCookPanel;
    public GameObject FinishCookPanel;
    public GameObject OrderPanel;
    public GameObject InventoryPanel;
    public GameObject BuyInventoryPanel;
    public GameObject BuyStovePanel;
    public GameObject StoveFullPanel;
    public GameObject BookPanel;
    public GameObject ItemDescriptionPanel;
    public GameObject MonsterDescriptionPanel;

    public PlayerRecipeViewer PlayerRecipeViewer;
    public HintViewer HintViewer;
    public ForceCookViewer ForceCookViewer;
    public FinishCookViewer FinishCookViewer;
    public OrdersViewer OrdersViewer;
    public InventoryViewer InventoryViewer;
    public BuyInventoryViewer BuyInventoryViewer;
    public BuyInventoryViewer BuyStoveViewer;
    public BuyInventoryViewer BuyNoStovesViewer;
    public RecipeBookViewer RecipeBookViewer;
    public MonsterBookViewer MonsterBookViewer;
    public IngredientBookViewer IngredientBookViewer;
    public BookNotifController BookNotif;
    public ItemDescriptionViewer ItemDescriptionViewer;
    public ItemDescriptionViewer MonsterDescriptionViewer;
    public RefundInventoryViewer RefundViewer;
    public KitchenTutorialController KitchenTutorial;
    #endregion

    /// <summary>
    /// True while a panel or a tutorial pop-up is open; stoves ignore taps then.
    /// </summary>
    public bool IsUIOpened
    {
        get
        {
            if (KitchenTutorial.IsUIOpened)
                return true;

            foreach (GameObject panel in Panels())
            {
                if (panel.activeSelf)
                    return true;
            }
            return false;
        }
    }

    #region MonoBehaviour
    void Awake()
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

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
    #endregion

    #region Display
    public void DisplayPlayerRecipe()
    {
        if (Toggle(PlayerRecipePanel))
        {
            PlayerRecipeViewer.RefreshIngredients();
        }
    }

    public void DisplayHint()
    {
        Toggle(HintPanel);
    }

    public void DisplayForceCook()
    {
        if (Toggle(ForceCookPanel))
        {
            ForceCookViewer.RefreshDiamond();
        }
    }

    public void DisplayFinishCook()
    {
        if (Toggle(FinishCookPanel))
        {
            FinishCookViewer.RefreshDiamond();
        }
    }

    /// <summary>
    /// Opening the orders the first time brings the order tutorial; closing them shows the stoves
    /// the first cook tutorial hid.
    /// </summary>
    public void DisplayOrders()
    {
        if (Toggle(OrderPanel))
        {
            OrdersViewer.RefreshView();

            if (LocalStorageRepository.GetInt("mr_order_tutorial", 0) == 0)
            {
                KitchenTutorial.LoadOrderTutorial();
            }
        }
        else
        {
            KitchenController.Instance.UpdateStoves();
        }
    }

    public void ShowOrderPanel()
    {
        if (!OrderPanel.activeSelf)
        {
            DisplayOrders();
        }
    }

    public void DisplayInventory()
    {
        if (Toggle(InventoryPanel))
        {
            InventoryViewer.RefreshView();
        }
    }

    public void DisplayBuyInventory()
    {
        if (Toggle(BuyInventoryPanel))
        {
            RefreshPrices();
        }
    }

    /// <summary>
    /// Buying a stove of the type set last (KitchenController.SetStoveType).
    /// </summary>
    public void DisplayBuyStove()
    {
        if (Toggle(BuyStovePanel))
        {
            RefreshPrices();
        }
    }

    /// <summary>
    /// Every stove of the type is busy. HintViewer picks the description first.
    /// </summary>
    public void DisplayStoveFullPanel()
    {
        if (Toggle(StoveFullPanel))
        {
            RefreshPrices();
        }
    }

    public void DisplayBook()
    {
        if (Toggle(BookPanel))
        {
            ShowRecipeBook();
        }
    }

    public void ShowRecipeBook()
    {
        StartCoroutine(ShowBookPage(RecipeBookViewer.gameObject, RecipeBookViewer.RefreshView, BookNotif.OpenRecipe));
    }

    public void ShowMonsterBook()
    {
        StartCoroutine(ShowBookPage(MonsterBookViewer.gameObject, MonsterBookViewer.RefreshView, BookNotif.OpenMonster));
    }

    public void ShowIngredientBook()
    {
        StartCoroutine(ShowBookPage(IngredientBookViewer.gameObject, IngredientBookViewer.RefreshView, BookNotif.OpenIngredient));
    }

    public void DisplayItemDescription()
    {
        Toggle(ItemDescriptionPanel);
    }

    public void DisplayMonsterDescription()
    {
        Toggle(MonsterDescriptionPanel);
    }

    public void DisplayRefundPanel()
    {
        Toggle(RefundViewer.Panel);
    }

    /// <summary>
    /// The refund panel's confirm button.
    /// </summary>
    public void ConfirmRefund()
    {
        RefundViewer.OnConfirmButtonClicked();
        DisplayRefundPanel();
    }

    public void HideAllUI()
    {
        foreach (GameObject panel in Panels())
        {
            panel.SetActive(false);
        }
    }

    /// <summary>
    /// Stove prices are capped at 100, as InventoryShop charges them.
    /// </summary>
    public void RefreshPrices()
    {
        InventoryShop shop = InventoryShopListener.Instance.InventoryShop;
        BuyInventoryViewer.SetPrice(shop.CalculateInventory());

        int stovePrice = System.Math.Min((int)shop.CalculateStoves(), 100);
        BuyStoveViewer.SetPrice(stovePrice);
        BuyNoStovesViewer.SetPrice(stovePrice);

        bool canBuy = !KitchenController.Instance.CheckAllStovesUnlocked(KitchenController.Instance.GetStoveType());
        BuyStoveViewer.BuyButton.interactable = canBuy;
        BuyNoStovesViewer.BuyButton.interactable = canBuy;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Returns whether the panel is now open.
    /// </summary>
    bool Toggle(GameObject panel)
    {
        bool isActive = !panel.activeSelf;
        panel.SetActive(isActive);
        return isActive;
    }

    GameObject[] Panels()
    {
        return new GameObject[] {
            PlayerRecipePanel, HintPanel, ForceCookPanel, FinishCookPanel, OrderPanel, InventoryPanel,
            BuyInventoryPanel, BuyStovePanel, StoveFullPanel, BookPanel, ItemDescriptionPanel,
            MonsterDescriptionPanel, RefundViewer.Panel
        };
    }

    /// <summary>
    /// Waits a frame so a page shown for the first time has run Start before it is filled. The
    /// page's own badges are cleared before the tab's, since viewing an entry raises the tab's
    /// badge again.
    /// </summary>
    IEnumerator ShowBookPage(GameObject page, UnityAction refresh, UnityAction openTab)
    {
        RecipeBookViewer.gameObject.SetActive(page == RecipeBookViewer.gameObject);
        MonsterBookViewer.gameObject.SetActive(page == MonsterBookViewer.gameObject);
        IngredientBookViewer.gameObject.SetActive(page == IngredientBookViewer.gameObject);

        yield return null;

        refresh();
        openTab();
        BookNotif.ActivateMainNotif();
    }
    #endregion
}
