/*
 * Each Buy* method builds a store product id from a prefix and the pack id, such as "diamond_2" or
 * "sale_0", and wraps the reward in a closure. It then hands both to Buy, which calls
 * Store.Purchase and runs the closure only from the store's callback. Init must run first: until
 * the store reports a successful start, Buy returns without asking the store. The price getters
 * use the same ids. Offer, starter and sale rewards all go through GiveGifts, which sends each
 * gift to the wallet, tailor, energy or skins.
 */
using UnityEngine;
using UnityEngine.Events;
using Billing;
using OfferGiftType = SpecialOfferLevelList.OfferGiftType;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Real-money purchases through the store: diamond packs, the special offer, starter packs and the
/// event sale. A reward is given only when the store answers the same product as paid.
/// </summary>
public class MyIAP
{
    /// <summary>Diamonds in each pack of the diamond shop, by pack id.</summary>
    public static readonly int[] DiamondPacks = { 100, 550, 1200, 2500 };

    /// <summary>
    /// Both events start as empty delegates, so the purchase callbacks can invoke them with no
    /// subscriber.
    /// </summary>
    public UnityAction OnOfferBought = () => { };
    public UnityAction<int> OnStarterBought = a => { };

    /// <summary>The running sale whose packs BuyEventSale sells.</summary>
    public EventSale Sale = new EventSale();

    /// <summary>
    /// Set only by the store's initialize callback; it stays false if the store reports failure.
    /// </summary>
    private bool _isInit;
    public bool IsInit { get { return _isInit; } }

    public void Init()
    {
        Sale.Load();
        Store.Initialize(ok => _isInit = ok);
    }

    public string GetDiamondPrice(int id)
    {
        return GetPrice("diamond_" + id);
    }

    public string GetOfferPrice(bool isMaxOffer, int id)
    {
        return GetPrice(OfferProduct(isMaxOffer, id));
    }

    public string GetStarterPrice(int id, bool isEventSale)
    {
        // Starter packs and sale packs share ids, and only the prefix tells them apart: id 2 gives
        // "sale_2" or "starter_2".
        return GetPrice((isEventSale ? "sale_" : "starter_") + id);
    }

    public void BuyDiamond(int id)
    {
        Buy("diamond_" + id, () =>
        {
            // The id indexes DiamondPacks: id 1 adds 550 to premium money and the same amount to
            // the IAP-bought total.
            PlayerDataController.Instance.PlayerData.AddPremiumMoney(DiamondPacks[id]);
            PlayerDataController.Instance.PlayerData.AddPremiumByIAP(DiamondPacks[id]);
        });
    }

    public void BuyOffer(bool isMaxOffer, int id)
    {
        OfferGiftType[] types;
        ObscuredInt[] qty;
        // The gift arrays are fetched before the purchase and captured, so the closure gives
        // exactly this id's gifts.
        PlayerSpecialOffer.GetGifts(isMaxOffer, id, out types, out qty);

        Buy(OfferProduct(isMaxOffer, id), () =>
        {
            GiveGifts(types, qty);
            // A bought offer is over: its day counts as spent, which ends it.
            PlayerSpecialOffer offer = PlayerDataController.Instance.Offer;
            // Backdating the start by a day makes CheckCurrentOffer find the day over, since now
            // is at least start plus one day, so it calls EndOffer.
            offer.OfferStartTime = System.DateTime.UtcNow.AddDays(-1).ToString();
            offer.CheckCurrentOffer();
            OnOfferBought();
        });
    }

    public void BuyStarterPack(int id)
    {
        SpecialOfferMax pack = GameDataInitiator.Instance.OfferMaxList.OffersLevel[id];
        Buy("starter_" + id, () =>
        {
            GiveGifts(pack.GiftType, pack.GiftQty);
            OnStarterBought(id);
        });
    }

    public void BuyEventSale(int id)
    {
        // EventSale supplies the test used here; when it fails, nothing is bought.
        if (!Sale)
            return;

        SpecialOfferMax pack = Sale.OfferItemList[id];
        Buy("sale_" + id, () => GiveGifts(pack.GiftType, pack.GiftQty));
    }

    private void Buy(string product, UnityAction reward)
    {
        if (!_isInit)
            return;

        Store.Purchase(product, (answered, paid) =>
        {
            // A paid answer for another product id gives nothing.
            if (paid && answered == product)
            {
                Debug.Log("IAP: " + product + " paid");
                reward();
            }
            else
            {
                Debug.Log("IAP: " + product + " not paid, nothing given");
            }
        });
    }

    private void GiveGifts(OfferGiftType[] types, ObscuredInt[] qty)
    {
        PlayerDataController player = PlayerDataController.Instance;

        // qty[i] goes with types[i]; for Costume and Fairy it is the id to unlock rather than a
        // count. Types without a case are skipped.
        for (int i = 0; i < types.Length; i++)
        {
            switch (types[i])
            {
                case OfferGiftType.Gem:
                    player.PlayerData.AddPremiumMoney(qty[i]);
                    player.PlayerData.AddPremiumByIAP(qty[i]);
                    break;
                case OfferGiftType.Money:
                    player.PlayerData.AddMoney(qty[i]);
                    break;
                case OfferGiftType.Costume:
                    player.Tailor.UnlockArmor(qty[i]);
                    break;
                case OfferGiftType.Elixir:
                    player.PlayerEnergy.AddElixir(qty[i]);
                    break;
                case OfferGiftType.Fairy:
                    player.Skin.UnlockSkins(qty[i]);
                    break;
            }
        }
    }

    private string OfferProduct(bool isMaxOffer, int id)
    {
        // For example, max offer 0 is "offer_max_0" and level offer 5 is "offer_level_5".
        return (isMaxOffer ? "offer_max_" : "offer_level_") + id;
    }

    private string GetPrice(string product)
    {
        string price = Store.GetPrice(product);
        // When the store returns no price, the label shows "-".
        return price ?? "-";
    }
}
