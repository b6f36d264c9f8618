using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using OfferGiftType = SpecialOfferLevelList.OfferGiftType;

/// <summary>
/// A pack offered once the level-up offers are used up (also the starter and sale packs):
/// GiftType[i] with GiftQty[i] (for Costume and Fairy, the tailor or skin id).
/// </summary>
[System.Serializable]
public class SpecialOfferMax
{
    public OfferGiftType[] GiftType;
    public ObscuredInt[] GiftQty;
}

/// <summary>
/// The packs, keyed by id from 0.
/// </summary>
public class SpecialOfferMaxList
{
    public Dictionary<int, SpecialOfferMax> OffersLevel;

    public SpecialOfferMaxList()
    {
        OffersLevel = new Dictionary<int, SpecialOfferMax>();
        Add(0, new[] { OfferGiftType.Gem, OfferGiftType.Money, OfferGiftType.Elixir }, new ObscuredInt[] { 100, 3000, 5 });
        Add(1, new[] { OfferGiftType.Costume, OfferGiftType.Gem }, new ObscuredInt[] { 5, 50 });
        Add(2, new[] { OfferGiftType.Fairy, OfferGiftType.Gem }, new ObscuredInt[] { 4, 30 });
    }

    void Add(int id, OfferGiftType[] giftType, ObscuredInt[] giftQty)
    {
        OffersLevel.Add(id, new SpecialOfferMax { GiftType = giftType, GiftQty = giftQty });
    }
}
