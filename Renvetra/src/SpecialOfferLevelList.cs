using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A level-up offer: GiftType[i] with GiftQty[i] (for Costume and Fairy, the tailor or skin id).
/// </summary>
[System.Serializable]
public class SpecialOfferLevel
{
    public SpecialOfferLevelList.OfferGiftType[] GiftType;
    public ObscuredInt[] GiftQty;
}

/// <summary>
/// Level-up offers keyed by the player level that starts them.
/// </summary>
public class SpecialOfferLevelList
{
    /// <summary>
    /// Gift kinds; the number indexes the offer viewers' GiftIcons.
    /// </summary>
    public enum OfferGiftType
    {
        Gem = 0,
        Money = 1,
        Costume = 2,
        Elixir = 3,
        Fairy = 4
    }

    public Dictionary<int, SpecialOfferLevel> OffersLevel;

    public SpecialOfferLevelList()
    {
        OffersLevel = new Dictionary<int, SpecialOfferLevel>();
        Add(3, new[] { OfferGiftType.Gem, OfferGiftType.Money }, new ObscuredInt[] { 20, 500 });
        Add(5, new[] { OfferGiftType.Gem, OfferGiftType.Money, OfferGiftType.Elixir }, new ObscuredInt[] { 40, 1000, 3 });
        Add(7, new[] { OfferGiftType.Costume, OfferGiftType.Gem }, new ObscuredInt[] { 5, 60 });
    }

    void Add(int level, OfferGiftType[] giftType, ObscuredInt[] giftQty)
    {
        OffersLevel.Add(level, new SpecialOfferLevel { GiftType = giftType, GiftQty = giftQty });
    }
}
