/*
 * Drives the offer button and its contents for the current special offer in player data. Start
 * subscribes BuySuccessed to the purchase event and runs WaitInit, which waits for player data,
 * game data and in-app purchasing, decides how the offer is surfaced, fills the gift slots from
 * the max-offer or by-level table and sets the price. Once _isInit is set, Update counts down a
 * one-day window from the offer's start time and hides the button when it ends; OnApplicationPause
 * recomputes the remaining time on resume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Renvetra.Localize;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Globalization;

public class OfferItemViewer : MonoBehaviour {
    public GameObject OfferButton;
    public GameObject BuyButton;

    public GameObject StandardIcon;
    public GameObject CostumeIcon;

    public Text Price;
    public Text RemainingTime;
    public Text RemainingTime2;

    public OfferItem[] Items;
    public Image IconCostume;
    public Sprite[] GiftIcons;

    private float _remainingTime;

    private bool _isInit;

    public bool IsInit{get{return _isInit;}}

    private bool _hasQueueInitialized{
        get{return PopUpQueue.Instance.hasInitialized;}
    }

    void Start(){
        DiamondShop.Instance.IAP.OnOfferBought += BuySuccessed;
        StartCoroutine(WaitInit());
    }

    IEnumerator WaitInit(){
        // Status stays Waiting until data loads; afterwards it becomes Showing or Disable, or
        // stays Waiting when the popup queue takes the offer.
        PlayerUIController.Instance.SetOfferStatus(WaitingStatus.Waiting);

        yield return new WaitUntil(()=>
            PlayerDataController.Instance.IsLoaded && 
			GameDataInitiator.Instance.IsLoaded
        );

        yield return new WaitUntil(() => 
            DiamondShop.Instance.IAP.IsInit
        ); 

        // Runs before CurrentOfferId is read; an id of -1 means there is no offer and the status
        // becomes Disable.
        PlayerDataController.Instance.Offer.CheckCostumeOffer();

        if (PlayerDataController.Instance.Offer.CurrentOfferId != -1)
        {
            if (!PlayerDataController.Instance.Offer.IsSeen)
            {
                // An unseen offer is surfaced in the Tavern scene after half a second and once no
                // main-order event plays, elsewhere through the popup queue when it is ready, and
                // otherwise directly.
                if (SceneLoader.Instance.SceneName == "Tavern")
                {
                    yield return new WaitForSeconds(0.5f);
                    yield return new WaitUntil(() =>
                        !MainOrderEventController.Instance.IsEventPlaying
                    );

                    PlayerUIController.Instance.SetOfferStatus(WaitingStatus.Showing);
                }
                else if (_hasQueueInitialized)
                {
                    PopUpQueue.Instance.EnqueuePopUp((int)PopUpType.Offer);
                }
                else
                {
                    PlayerUIController.Instance.SetOfferStatus(WaitingStatus.Showing);
                }
            }

            else
            {
                PlayerUIController.Instance.SetOfferStatus(WaitingStatus.Disable);
            }

            OfferButton.SetActive(true);

            // With no stored start time, StartOffer is called before the time is parsed below.
            if (string.IsNullOrEmpty(PlayerDataController.Instance.Offer.OfferStartTime))
            {
                PlayerDataController.Instance.Offer.StartOffer();
            }

            // The window ends one day after the start and is compared with UtcNow. E.g. start at
            // 10:00 and now at 16:30 the next day leave 17.5 hours, 63000 seconds.
            System.DateTime start = System.Convert.ToDateTime(PlayerDataController.Instance.Offer.OfferStartTime, CultureInfo.InvariantCulture);
            System.DateTime end = start.AddDays(1);

            System.TimeSpan remainingTime = end - System.DateTime.UtcNow;

            _remainingTime = (float)remainingTime.TotalSeconds;
 
            // Set Remaining Offer time
            SetTime();
            bool isMaxOffer = false;

            SpecialOfferLevelList.OfferGiftType[] offerType;
            ObscuredInt[] offerQty;

            // IsMaxOffer picks which table CurrentOfferId indexes; both give parallel GiftType and
            // GiftQty arrays read by the same index.
            if (PlayerDataController.Instance.Offer.IsMaxOffer)
            {
                isMaxOffer = true;

                SpecialOfferMax offerMax = GameDataInitiator.Instance.OfferMaxList.OffersLevel[PlayerDataController.Instance.Offer.CurrentOfferId]; 

                offerType = offerMax.GiftType;
                offerQty = offerMax.GiftQty;
            }

            else
            {
                SpecialOfferLevel offerByLevel = GameDataInitiator.Instance.OfferByLevelList.OffersLevel[PlayerDataController.Instance.Offer.CurrentOfferId];
            
                offerType = offerByLevel.GiftType;
                offerQty = offerByLevel.GiftQty;
            }            

            // Slots past the offer's gift count are hidden, and gifts past Items.Length are not
            // shown.
            for (int i = 0; i < Items.Length; i++)
            {
                if (i < offerType.Length)
                {
                    Items[i].gameObject.SetActive(true);

                    // For costumes GiftQty holds the costume id, not an amount, so the label is
                    // fixed at x 1 and the id feeds the name key, ownership check and avatar
                    // below.
                    if (offerType[i] == SpecialOfferLevelList.OfferGiftType.Costume)
                    {
                        Items[i].GiftyQty.text = "x 1";
                    }

                    else
                    {
                        Items[i].GiftyQty.text = "x " + offerQty[i];
                    }

                    switch (offerType[i])
                    {
                        case SpecialOfferLevelList.OfferGiftType.Gem:

                            Items[i].GiftLocalKey = "CRYSTAL";
                            Items[i].GiftName.SetKey("CRYSTAL");
							// StandardIcon and CostumeIcon are shared by all slots, so the last
							// gift in the loop decides which of them shows.
							StandardIcon.SetActive(true);
							CostumeIcon.SetActive(false);
                            Items[i].GiftNameContainer.SetActive(false);
                            Items[i].DetailContainer.SetActive(true);
							// The sprite is indexed by the gift type's enum value, so GiftIcons
							// must follow that enum's order.
							Items[i].GiftIcon.sprite = GiftIcons[(int)offerType[i]];

                            break;

                        case SpecialOfferLevelList.OfferGiftType.Money:
                            Items[i].GiftLocalKey = "COIN";
                            Items[i].GiftName.SetKey("COIN");
							StandardIcon.SetActive(true);
							CostumeIcon.SetActive(false);
                            Items[i].GiftNameContainer.SetActive(false);
                            Items[i].DetailContainer.SetActive(true);
							Items[i].GiftIcon.sprite = GiftIcons[(int)offerType[i]];

                            break;

                        case SpecialOfferLevelList.OfferGiftType.Costume:
                            Items[i].GiftNameContainer.SetActive(true);
                            Items[i].DetailContainer.SetActive(false);

                            Items[i].GiftLocalKey = "TAILOR_NAME_" + offerQty[i];
                            Items[i].GiftName.SetKey("TAILOR_NAME_" + offerQty[i]);

                            Tailor tailor = GameDataInitiator.Instance.TailorList.Tailors[(int)offerQty[i]];

                            // If the player already owns the costume, the countdown is zeroed and
                            // the button hidden, so Update treats the offer as expired on its
                            // first frame.
                            if (PlayerDataController.Instance.Tailor.HasTailor((int)offerQty[i]))
                            {
                                _remainingTime = 0;
                                OfferButton.SetActive(false);
                            }

                            // Costume icons are prepared on demand when the costume viewer has not
                            // set them up yet.
                            if (PlayerUIController.Instance.CostumeViewer.CostumeTabViewer.CostumeIcon == null)
                                PlayerUIController.Instance.CostumeViewer.InitData();

                            IconCostume.sprite = PlayerUIController.Instance.CostumeViewer.CostumeTabViewer.CostumeIcon.GetAvatar((int)offerQty[i] + 1);
                            StandardIcon.SetActive(false);
                            CostumeIcon.SetActive(true);

                            break;

                        case SpecialOfferLevelList.OfferGiftType.Elixir:

                            Items[i].GiftLocalKey = "ELIXIR";
                            Items[i].GiftName.SetKey("ELIXIR");
							Items[i].GiftIcon.sprite = GiftIcons[(int)offerType[i]];
                            StandardIcon.SetActive(true);
                            CostumeIcon.SetActive(false);
                            Items[i].GiftNameContainer.SetActive(false);
                            Items[i].DetailContainer.SetActive(true);

                            break;
                    }
                }

                else
                {
                    Items[i].gameObject.SetActive(false);
                }
            }

            // The price uses the same max-offer flag and id that chose the gift table.
            Price.text = DiamondShop.Instance.IAP.GetOfferPrice(isMaxOffer, PlayerDataController.Instance.Offer.CurrentOfferId);

            _isInit = true;
        }
        else
        {
            PlayerUIController.Instance.SetOfferStatus(WaitingStatus.Disable);
        }
    }

	void Update () {
        if (_isInit)
        {
            // The countdown stops when the current offer id becomes -1.
            if (PlayerDataController.Instance.Offer.CurrentOfferId != -1)
            {
                _remainingTime -= Time.deltaTime;

                if (_remainingTime > 0)
                {
                    SetTime();
                }

                else
                {
                    // When time is up, player data rechecks its current offer and the button
                    // hides; this runs each frame while the id stays set.
                    PlayerDataController.Instance.Offer.CheckCurrentOffer();
                    OfferButton.SetActive(false);
                }
            }
        }
	}

    void OnApplicationPause (bool isPause) {
        if (!isPause) 
        {
            // Frames do not run while away, so the countdown is read again from the start time.
            if (_isInit && !string.IsNullOrEmpty(PlayerDataController.Instance.Offer.OfferStartTime))
            {
                // Same one-day-from-start formula as WaitInit.
                _remainingTime = (float)(System.Convert.ToDateTime(PlayerDataController.Instance.Offer.OfferStartTime, CultureInfo.InvariantCulture).AddDays(1) - System.DateTime.UtcNow).TotalSeconds;
            }
            SetTime();
        }
    }

    public void SetTime () {
        // Labels change only while the button is visible and a start time is stored.
        if (this.OfferButton.activeSelf && !string.IsNullOrEmpty(PlayerDataController.Instance.Offer.OfferStartTime)) {
            // Seconds split into hours, minutes and seconds by truncation; e.g. 63000.4 gives 17,
            // 30 and 0, shown as 17:30 and 17:30:00.
            int hours = (int)(_remainingTime / 3600);
            int minutes = (int)((_remainingTime - (hours * 3600)) / 60);
            int seconds = (int)((_remainingTime - (hours * 3600) - (minutes * 60)));     

            RemainingTime.text =  hours.ToString("00") + ":" + minutes.ToString("00");
            RemainingTime2.text =  hours.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00"); 
         }
    }

    /// <summary>
    /// Sets the flag seen.
    /// </summary>
    public void SetSeenFlag(){
        // After marking the offer seen, the costume check runs again and the buy button hides if
        // no offer remains.
        PlayerDataController.Instance.Offer.SetFlagSeen();
        PlayerDataController.Instance.Offer.CheckCostumeOffer();

        if(PlayerDataController.Instance.Offer.CurrentOfferId == -1)
            BuyButton.SetActive(false);
    }

    /// <summary>
    /// Buy Offer Item
    /// </summary>
    public void BuyOffer()
    {
        DiamondShop.Instance.IAP.BuyOffer (PlayerDataController.Instance.Offer.IsMaxOffer, PlayerDataController.Instance.Offer.CurrentOfferId);
    }

    /// <summary>
    /// Handles the purchase event subscribed in Start. If the offer panel is open, it is shown
    /// again with the gift panel, which is filled from this viewer's Items so the gifts listed
    /// match the offer bought.
    /// </summary>
    public void BuySuccessed () {
        OfferButton.SetActive(false);

        if (PlayerUIController.Instance.OfferPanel.activeSelf) {
            PlayerUIController.Instance.DisplayOffer();

            PlayerUIController.Instance.DisplayOfferGift();
            PlayerUIController.Instance.OfferGiftViewer.SetPrize(Items);
        }
    }
}
