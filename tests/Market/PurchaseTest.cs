/*
 * Each test taps a real-money buy first without Store.PayNext and checks that nothing is granted,
 * then calls PayNext, taps again and checks the grant. PayNext must come right before the tap it
 * pays for. The offer test also pauses and resumes the engine, so the countdown is recomputed from
 * a shifted start time.
 */
using System;
using System.Collections.Generic;
using Billing;
using UnityEngine;
using Xunit;

// Real-money purchases: the store stand-in answers unpaid unless the test pays.
public class PurchaseTest
{
    [Fact]
    public void DiamondPackGivesNothingUnpaidAndItsDiamondsWhenPaid()
    {
        using (var s = new BootSession().SkipComic())
        {
            s.Start();
            s.Type("call SceneController.MoveToMarket");
            PlayerData data = s.Player.PlayerData;
            int diamonds = data.PremiumMoney;
            s.Type("call DiamondShop.DisplayShop");
            // DisplayShop fills in the pack prices before the tap.
            Assert.Equal("$4.99", DiamondShop.Instance.PackPrices[1].text);

            s.Type("tap Shop/Pack 1/Buy");
            Assert.Equal(diamonds, (int)data.PremiumMoney);
            // PremiumByIAP counts only paid diamonds, so it stays 0 after the unpaid tap.
            Assert.Equal(0, (int)data.PremiumByIAP);

            Store.PayNext();
            s.Type("tap Shop/Pack 1/Buy");
            // The paid tap adds 550 to both the balance and PremiumByIAP.
            Assert.Equal(diamonds + 550, (int)data.PremiumMoney);
            Assert.Equal(550, (int)data.PremiumByIAP);
        }
    }

    [Fact]
    public void SpecialOfferFromTheTavernGivesItsGiftsOnlyWhenPaidAndThenEnds()
    {
        using (var s = Tavern.Settled())
        {
            s.Start();
            PlayerData data = s.Player.PlayerData;
            // Level 3 starts its offer: 20 diamonds and 500 coins; the tavern shows it on its next visit.
            data.AddExp(150);
            s.Type("call SceneController.MoveToTavern");
            PlayerUIController ui = PlayerUIController.Instance;
            // The offer panel may take time to build after the scene move, so the test polls for
            // up to 10 s.
            Assert.True(Engine.RunUntil(() => ui.OfferItemViewer.IsInit && ui.OfferPanel.activeSelf, 10f));
            Assert.Equal("$0.99", ui.OfferItemViewer.Price.text);
            // Six hours away (its start moved back as much): on return the countdown shows what is left of the day.
            Engine.Pause(true);
            // The start is moved back while paused. Resuming recomputes the countdown: 24 h less 6
            // h leaves just under 18 h, which shows as "17:59".
            s.Player.Offer.OfferStartTime = DateTime.UtcNow.AddHours(-6).ToString(System.Globalization.CultureInfo.InvariantCulture);
            Engine.Pause(false);
            Assert.Equal("17:59", ui.OfferItemViewer.RemainingTime.text);
            int diamonds = data.PremiumMoney, coins = data.Money;

            s.Type("tap Offer/Buy");
            Assert.Equal(diamonds, (int)data.PremiumMoney);
            // The unpaid tap keeps offer 3 open.
            Assert.Equal(3, (int)s.Player.Offer.CurrentOfferId);

            Store.PayNext();
            s.Type("tap Offer/Buy");
            Assert.Equal(diamonds + 20, (int)data.PremiumMoney);
            Assert.Equal(coins + 500, (int)data.Money);
            // Once paid, CurrentOfferId becomes -1 and the gift panel shows.
            Assert.Equal(-1, (int)s.Player.Offer.CurrentOfferId);
            Assert.True(ui.OfferGiftPanel.activeSelf);
        }
    }

    [Fact]
    public void StarterPackFromTheMarketGivesItsPackWhenPaidOnceAndTheSaleItsOwn()
    {
        using (var s = new BootSession().SkipComic())
        {
            s.Start();
            s.Type("call SceneController.MoveToMarket");
            PlayerData data = s.Player.PlayerData;
            int diamonds = data.PremiumMoney;
            s.Type("tap HUD/Starter Pack");
            StarterItem card = PlayerUIController.Instance.StarterPackViewer.Items[1];
            Assert.Equal("$2.99", card.Price.text);

            // Pack 1: costume 5 and 50 diamonds.
            s.Type("tap Starter Pack/Pack 1/Buy");
            Assert.False(s.Player.Tailor.HasTailor(5));
            Store.PayNext();
            s.Type("tap Starter Pack/Pack 1/Buy");
            Assert.True(s.Player.Tailor.HasTailor(5));
            Assert.Equal(diamonds + 50, (int)data.PremiumMoney);
            // After the paid purchase the pack's card is hidden, so it can be bought only once.
            Assert.False(card.gameObject.activeSelf);

            var pack = new SpecialOfferMax
            {
                GiftType = new[] { SpecialOfferLevelList.OfferGiftType.Elixir },
                GiftQty = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] { 4 }
            };
            // The sale runs for two days and gives one elixir gift of 4. Items[0] buys it.
            DiamondShop.Instance.IAP.Sale = new EventSale(DateTime.Now.AddDays(2), new List<SpecialOfferMax> { pack });
            int elixir = s.Player.PlayerEnergy.Elixir;
            Store.PayNext();
            PlayerUIController.Instance.StarterPackViewer.Items[0].ClickBuy(true);
            Assert.Equal(elixir + 4, (int)s.Player.PlayerEnergy.Elixir);
        }
    }
}
