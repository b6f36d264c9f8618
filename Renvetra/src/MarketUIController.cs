using UnityEngine;

/// <summary>
/// The market scene's panels: one shop tab shown at a time, the shared buy confirmation and the
/// inventory pop-up. A shortcut from another scene ("mr_sc_weaponry", "mr_sc_map", "mr_sc_elixir")
/// opens its tab once.
/// </summary>
public class MarketUIController : MonoBehaviour
{
    private static MarketUIController _instance;
    public static MarketUIController Instance
    {
        get { return _instance; }
    }

    public const int BLACKSMITH = 0;
    public const int GROCERY = 1;
    public const int RECIPE = 2;
    public const int MAP = 3;
    public const int COSTUME = 4;
    public const int BLACK_MARKET = 5;

    /// <summary>Tab panels in the order of the constants above.</summary>
    public GameObject[] Tabs;
    public GameObject ConfirmPanel;

    public ConfirmViewer ConfirmViewer;
    public InventoryPopUpController InventPopUp;
    public ElixirShopViewer ElixirViewer;
    public CoinShopViewer CoinViewer;
    public CostumeShopViewer CostumeViewer;

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    void Start()
    {
        int tab = GROCERY;
        if (TakeShortcut("mr_sc_weaponry")) tab = BLACKSMITH;
        if (TakeShortcut("mr_sc_map")) tab = MAP;
        if (TakeShortcut("mr_sc_elixir")) tab = BLACK_MARKET;
        ShowTab(tab);
    }

    private bool TakeShortcut(string key)
    {
        if ((int)LocalStorageRepository.GetInt(key, 0) != 1)
            return false;

        LocalStorageRepository.SetInt(key, 0);
        return true;
    }

    /// <summary>
    /// Tab button: shows tab index and hides the others.
    /// </summary>
    public void ShowTab(int index)
    {
        for (int i = 0; i < Tabs.Length; i++)
        {
            Tabs[i].SetActive(i == index);
        }
    }

    /// <summary>
    /// Opens the buy confirmation if hidden, otherwise closes it.
    /// </summary>
    public void DisplayConfirm()
    {
        ConfirmPanel.SetActive(!ConfirmPanel.activeSelf);
    }

    public void BackToTavern()
    {
        SceneController.Instance.MoveToTavern();
    }
}
