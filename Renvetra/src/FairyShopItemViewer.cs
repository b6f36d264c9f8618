/*
 * Displays one fairy skin in the costume shop. SetId loads its name and description keys, icon and
 * premium price, then CheckAvailability switches the card between a buy state and an owned state
 * with an equip button. The equip button is wired only once the shared CostumeViewer reports it is
 * loaded, either immediately or through its OnFinishInit event. Buying is forwarded through
 * OnBuyClicked with the skin id, while equipping goes through the costume tab's item for the same
 * id and then refreshes the costume shop.
 */
using UnityEngine;
using UnityEngine.UI;
using Renvetra.Localize;
using CodeStage.AntiCheat.ObscuredTypes;

public class FairyShopItemViewer : MonoBehaviour {

    public LocalizeLabel Name;
    public LocalizeLabel Description;
    public Text Price;

    public Image FairySkinIcon;

    public Button BuyButton;
    public Button ChangeFairySkinButton;

    public LocalizeLabel ChangeButtonLabel;

    public GameObject BuyButtonHolder;
    public GameObject PriceHolder;
    public GameObject ObtainedLabel;

    public CostumeShopViewer CostumeShopViewer;

    private int _id;

    /// <summary>
    /// ObscuredInt keeps the price obscured in memory; CheckAvailability compares it against the
    /// player's premium money.
    /// </summary>
    private ObscuredInt _price;

    public int Id
    {
        get
        {
            return _id;
        }
    }

    /// <summary>
    /// Starts as an empty delegate so ClickBuy can invoke it without a null check.
    /// </summary>
    public UnityEngine.Events.UnityAction<int> OnBuyClicked = delegate (int id)
    {
        // Default callback.
    };

    public void SetId(int id, Sprite icon)
    {
        _id = id;

        FairySkinIcon.sprite = icon;

        Name.SetKey("FAIRY_NAME_" + id);
        Description.SetKey("FAIRY_DESC_" + id);

        _price = GameDataInitiator.Instance.FairySkinList.Fairies[_id].Price;
        Price.text = GameDataInitiator.Instance.FairySkinList.Fairies[_id].Price + string.Empty;

        // Both checks use Unity's object truth test, so an unassigned or destroyed viewer skips
        // the button wiring and only logs a warning.
        if (CostumeShopViewer && CostumeShopViewer.CostumeViewer)
        {
            if (CostumeShopViewer.CostumeViewer.IsLoaded)
            {
                SubscribeButton();
            }
            else
            {
                CostumeViewer viewer = CostumeShopViewer.CostumeViewer;
                viewer.OnFinishInit += SubscribeButton;
            }
        }
        else
        {
            Debug.LogWarning("Either CostumeShopViewer or CostumeViewer is null!");
        }

        CheckAvailability();
    }

    public void CheckAvailability()
    {
        // Ownership is read by skin id, so SetId must have set _id before this runs.
        if (PlayerDataController.Instance.Skin.FairySkins[_id])
        {
            BuyButtonHolder.SetActive(false);
            PriceHolder.SetActive(false);
            ObtainedLabel.SetActive(true);

            if (ChangeFairySkinButton)
            {
                if (_id == PlayerDataController.Instance.Skin.EquippedSkin)
                {
                    ChangeFairySkinButton.interactable = false;
                    ChangeButtonLabel.SetKey("EQUIPPED");
                }
                else
                {
                    ChangeFairySkinButton.gameObject.SetActive(true);
                    ChangeFairySkinButton.interactable = true;
                    ChangeButtonLabel.SetKey("EQUIP");
                }
            }
        }
        else
        {
            BuyButtonHolder.SetActive(true);
            ObtainedLabel.SetActive(false);

            // Example: with 50 premium money and a price of 60, the buy button stays visible but
            // disabled; at 60 money it becomes clickable.
            if (PlayerDataController.Instance.PlayerData.PremiumMoney < _price)
            {
                BuyButton.interactable = false;
            }
            else
            {
                BuyButton.interactable = true;
            }

            if (ChangeFairySkinButton.gameObject.activeSelf)
            {
                ChangeFairySkinButton.gameObject.SetActive(false);
                ChangeFairySkinButton.interactable = false;
            }
        }
    }

    public void ClickBuy()
    {
        OnBuyClicked(_id);
    }

    private void SubscribeButton()
    {
        ChangeFairySkinButton.onClick.AddListener(ChangeFairySkin);
    }

    private void ChangeFairySkin()
    {
        CostumeShopViewer.CostumeViewer.FairyTabViewer.Items[_id].OnEquipClicked(_id);
        CostumeShopViewer.RefreshData(true);
        CostumeShopViewer.RefreshData(false);
    }
}
