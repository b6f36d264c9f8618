/*
 * Gives a one-time diamond refund for inventory purchases when the order tutorial is finished and
 * no refund has been recorded. Start decides whether to offer the refund and shows the panel.
 * Refunding pays out once the player confirms. The "mr_has_refunded" flag in local storage is set
 * on every path that ends the offer, so the check runs at most until one of those paths is taken.
 */
using UnityEngine;

/// <summary>
/// Refund inventory controller
/// Control refund process
/// </summary>
public class RefundInventoryController : MonoBehaviour
{
    public RefundInventoryViewer RefundViewer;

    private int _diamond;
    private InventoryShop _invShop;
    private PlayerDataController _playerData;

    private static RefundInventoryController _instance;

    #region Properties
    public static RefundInventoryController Instance
    {
        get
        {
            if (!_instance)
            {
                Debug.LogWarning("Refund Inventory Controller is null!");
            }
            return _instance;
        }
    }
    #endregion

    #region Builtin Methods
    void Awake()
    {
        // Overwritten on every Awake, so the most recently awakened instance is the one returned
        // by Instance.
        _instance = this;
    }

    void Start()
    {
        _playerData = PlayerDataController.Instance;
        _invShop = InventoryShopListener.Instance.InventoryShop;

        //order tutorial is done and has not refunded
        bool hasTutorial = LocalStorageRepository.GetInt("mr_order_tutorial", 0) == 1;
        bool hasRefund = LocalStorageRepository.GetInt("mr_has_refunded", 0) == 1;
        bool isAvailable = hasTutorial && !hasRefund;

        // Players who are not eligible, or who bought nothing, are marked as refunded for good, so
        // this check is skipped on later runs.
        if (!isAvailable || !_invShop.IsPurchaseInventory)
        {
            LocalStorageRepository.SetInt("mr_has_refunded", 1);
            return;
        }

        // A non-positive amount, such as 0 diamonds spent, also closes the offer without paying
        // anything.
        _diamond = _invShop.GetDimaondSpent();
        if (_diamond <= 0)
        {
            LocalStorageRepository.SetInt("mr_has_refunded", 1);
            return;
        }

        RefundViewer.SetDiamondValue(_diamond);
        RefundViewer.OnConfirmButtonClicked += Refunding;
        KitchenUIController.Instance.DisplayRefundPanel();
    }
    #endregion

    #region Public Methodes
    /// <summary>
    /// Calls when button refund is clicked
    /// </summary>
    public void Refunding()
    {
        // Unsubscribing before paying means the handler runs at most once per subscription. The
        // flag is saved after the money is added.
        RefundViewer.OnConfirmButtonClicked -= Refunding;
        _playerData.PlayerData.AddPremiumMoney(_diamond);

        //save refund data
        LocalStorageRepository.SetInt("mr_has_refunded", 1);
    }
    #endregion
}
