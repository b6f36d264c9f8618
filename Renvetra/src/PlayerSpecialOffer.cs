using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Globalization;

/// <summary>
/// The special offer in play, stored under "mr_player_offer". Reaching a level listed in
/// OfferByLevelList starts that level's offer; at max level the packs of OfferMaxList take turns,
/// one per start of the game. An offer lasts a day from the first time it is shown.
/// </summary>
public class PlayerSpecialOffer
{
    public ObscuredInt CurrentOfferId = -1;
    public ObscuredBool IsMaxOffer;
    public ObscuredBool IsSeen;
    public ObscuredString OfferStartTime = string.Empty;
    public ObscuredInt LastMaxOfferId = -1;

    public void Init()
    {
        Load();
        CheckMaxOffer();
    }

    /// <summary>
    /// Starts the one-day clock; the viewer calls it when the offer is first shown.
    /// </summary>
    public void StartOffer()
    {
        OfferStartTime = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
        Save();
    }

    public void SetFlagSeen()
    {
        IsSeen = true;
        Save();
    }

    public void CheckOnLevelUp(ObscuredInt level)
    {
        // A new level offer replaces the one in play.
        if (GameDataInitiator.Instance.OfferByLevelList.OffersLevel.ContainsKey(level))
        {
            SetOffer(level, false);
        }
        else
        {
            CheckMaxOffer();
        }
    }

    /// <summary>
    /// Called when the viewer's countdown ends: the offer ends once its day is over or its costume
    /// is already owned.
    /// </summary>
    public void CheckCurrentOffer()
    {
        if (CurrentOfferId == -1) return;

        bool isOver = !string.IsNullOrEmpty(OfferStartTime) && DateTime.UtcNow >= Convert.ToDateTime(OfferStartTime, CultureInfo.InvariantCulture).AddDays(1);
        if (isOver || HasOwnedCostume())
        {
            EndOffer();
        }
    }

    /// <summary>
    /// An offer giving a costume the player already owns ends.
    /// </summary>
    public void CheckCostumeOffer()
    {
        if (CurrentOfferId != -1 && HasOwnedCostume())
        {
            EndOffer();
        }
    }

    private void CheckMaxOffer()
    {
        if (CurrentOfferId != -1 || !PlayerDataController.Instance.PlayerData.IsMaxLevel) return;

        // Pack ids run from 0, so the turn wraps at the count.
        int count = GameDataInitiator.Instance.OfferMaxList.OffersLevel.Count;
        if (count == 0) return;
        LastMaxOfferId = (LastMaxOfferId + 1) % count;
        SetOffer(LastMaxOfferId, true);
    }

    /// <summary>
    /// The gifts of a level offer or, with isMaxOffer, of a max-level pack.
    /// </summary>
    public static void GetGifts(bool isMaxOffer, int id, out SpecialOfferLevelList.OfferGiftType[] giftType, out ObscuredInt[] giftQty)
    {
        if (isMaxOffer)
        {
            SpecialOfferMax offer = GameDataInitiator.Instance.OfferMaxList.OffersLevel[id];
            giftType = offer.GiftType;
            giftQty = offer.GiftQty;
        }
        else
        {
            SpecialOfferLevel offer = GameDataInitiator.Instance.OfferByLevelList.OffersLevel[id];
            giftType = offer.GiftType;
            giftQty = offer.GiftQty;
        }
    }

    private bool HasOwnedCostume()
    {
        SpecialOfferLevelList.OfferGiftType[] giftType;
        ObscuredInt[] giftQty;
        GetGifts(IsMaxOffer, CurrentOfferId, out giftType, out giftQty);

        // For a costume the quantity holds the tailor id.
        for (int i = 0; i < giftType.Length; i++)
        {
            if (giftType[i] == SpecialOfferLevelList.OfferGiftType.Costume && PlayerDataController.Instance.Tailor.HasTailor(giftQty[i]))
            {
                return true;
            }
        }
        return false;
    }

    private void SetOffer(int id, bool isMaxOffer)
    {
        CurrentOfferId = id;
        IsMaxOffer = isMaxOffer;
        IsSeen = false;
        OfferStartTime = string.Empty;
        Save();
    }

    private void EndOffer()
    {
        CurrentOfferId = -1;
        OfferStartTime = string.Empty;
        Save();
    }

    private void Save()
    {
        var data = JsonUtility.ToJson(this);
        LocalStorageRepository.SetString("mr_player_offer", data);
    }

    private void Load()
    {
        var data = (string)LocalStorageRepository.GetString("mr_player_offer", JsonUtility.ToJson(this));
        JsonUtility.FromJsonOverwrite(data, this);
    }
}
