/*
 * Fills one purchasable pack card from a SpecialOfferMax entry: its price label, its buy button
 * and a fixed row of gift slots. SetItem stores the pack id, which ClickBuy and CheckAvailability
 * use later, so it must run before either. Price lookup and purchase both go through
 * DiamondShop.Instance.IAP. Without a connection, as reported by ParentViewer, the price reads "-"
 * and the button is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarterItem : MonoBehaviour
{
    public StarterPackViewer ParentViewer;
    public OfferItem[] Items;
    public Text Price;
    public Button BuyButton;

    private int _id;

    /// <summary>
    /// isEventSale is passed only to the price lookup; purchases choose their route from the flag
    /// given to ClickBuy.
    /// </summary>
    public void SetItem(int id, SpecialOfferMax item, bool isEventSale = false)
    {
        _id = id;
        if(ParentViewer.HasInternetConnection)
        {
            Price.text = DiamondShop.Instance.IAP.GetStarterPrice(_id, isEventSale);
        }
        else
        {
            Price.text = "-";
        }

        BuyButton.interactable = ParentViewer.HasInternetConnection;

        // Slot i shows gift i while the gift list lasts; extra slots are hidden, and gifts beyond
        // the slot count are not shown. GiftType and GiftQty are read at the same index.
        for (int i = 0; i < Items.Length; i++)
        {
            if(i < item.GiftType.Length)
            {
                Items[i].gameObject.SetActive(true);
                // The switch below overwrites this costume count with an empty string.
                if(item.GiftType[i] == SpecialOfferLevelList.OfferGiftType.Costume)
                {
                    Items[i].GiftyQty.text = "x 1";
                }
                else
                {
                    Items[i].GiftyQty.text = "x " + item.GiftQty[i];
                }

                switch (item.GiftType[i])
                {
                    case SpecialOfferLevelList.OfferGiftType.Gem:                        
                        Items[i].GiftLocalKey = "CRYSTAL";
                        Items[i].GiftName.SetKey("CRYSTAL");
                        Items[i].GiftNameContainer.SetActive(false);
                        Items[i].DetailContainer.SetActive(true);
                        // The icon array is indexed by the numeric value of the gift type.
                        Items[i].GiftIcon.sprite = PlayerUIController.Instance.OfferItemViewer.GiftIcons[(int)item.GiftType[i]];
                        break;
                    case SpecialOfferLevelList.OfferGiftType.Money:
                        Items[i].GiftLocalKey = "COIN";
                        Items[i].GiftName.SetKey("COIN");
                        Items[i].GiftNameContainer.SetActive(false);
                        Items[i].DetailContainer.SetActive(true);
                        Items[i].GiftIcon.sprite = PlayerUIController.Instance.OfferItemViewer.GiftIcons[(int)item.GiftType[i]];
                        break;
                    case SpecialOfferLevelList.OfferGiftType.Costume:
                        Items[i].GiftNameContainer.SetActive(false);
                        Items[i].DetailContainer.SetActive(true);
                        Items[i].GiftyQty.text = string.Empty;

                        // For costumes GiftQty holds an index rather than an amount: a value of 3
                        // loads avatar 4 and the name key "TAILOR_NAME_3".
                        Items[i].ChangeGiftIcon(ParentViewer.CostumeRepo.GetAvatar((int)item.GiftQty[i] + 1));
                        Items[i].GiftLocalKey = "TAILOR_NAME_" + item.GiftQty[i];
                        Items[i].GiftName.SetKey("TAILOR_NAME_" + item.GiftQty[i]);
                        break;
                    case SpecialOfferLevelList.OfferGiftType.Elixir:
                        Items[i].GiftNameContainer.SetActive(false);
                        Items[i].DetailContainer.SetActive(true);
                        Items[i].GiftLocalKey = "ELIXIR";
                        Items[i].GiftName.SetKey("ELIXIR");
                        Items[i].GiftIcon.sprite = PlayerUIController.Instance.OfferItemViewer.GiftIcons[(int)item.GiftType[i]];
                        break;
                    case SpecialOfferLevelList.OfferGiftType.Fairy:
                        Items[i].GiftNameContainer.SetActive(false);
                        Items[i].DetailContainer.SetActive(true);
                        // Fairies also use GiftQty as an index into their name keys, and this
                        // branch leaves the icon as it was.
                        Items[i].GiftyQty.text = string.Empty;
                        Items[i].GiftLocalKey = "FAIRY_NAME_" + item.GiftQty[i];
                        Items[i].GiftName.SetKey("FAIRY_NAME_" + item.GiftQty[i]);
                        break;
                }
            }
            else
            {
                Items[i].gameObject.SetActive(false);
            }
        }
    }

    public void ClickBuy(bool isSale = false)
    {
        if (isSale)
        {
            DiamondShop.Instance.IAP.BuyEventSale(_id);
        }
        else
        {
            DiamondShop.Instance.IAP.BuyStarterPack(_id);
        }
    }

    /// <summary>
    /// Reapplies the price and button state for the stored id and leaves the gift slots untouched.
    /// </summary>
    public void CheckAvailability(bool isEventSale = false)
    {
        if (ParentViewer.HasInternetConnection)
        {
            Price.text = DiamondShop.Instance.IAP.GetStarterPrice(_id, isEventSale);
        }
        else
        {
            Price.text = "-";
        }

        BuyButton.interactable = ParentViewer.HasInternetConnection;
    }
}
