using System;
using System.Globalization;
using System.Threading;
using OnyxStandIn;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Unity;
using UnityEngine;
using Xunit;

public class EventPageTest
{
    // Job 39: signed out, the page answers with the sign-in error; after signing in, Retry checks both
    // periods and opens the page.
    [Fact]
    public void EventPageAsksForSignInThenOpensWithBothPeriodsChecked()
    {
        using (var s = new EventSession()) {
            EventPageUIController ui = s.OpenEventPage();
            Assert.True(ui.ErrorPanel.activeSelf);
            Assert.Equal("9100", ui.ErrorViewer.ErrorCodeText.text);
            Assert.False(ui.EventPage.activeSelf);

            s.SignIn();
            EventSession.Tap(ui.ErrorPanel, "Retry");
            Assert.True(EventSession.Run(() => ui.EventPage.activeSelf));
            Assert.False(ui.ErrorPanel.activeSelf);
            string period = OnyxController.Instance.TowerBoard.PeriodId;
            Assert.False(string.IsNullOrEmpty(period));
            Assert.Equal(period, (string)EventSession.Player.EndlessTower.TowerPeriodId);
            Assert.Equal(period, (string)EventSession.Player.EndlessTower.CoinPeriodId);
            Assert.Equal(3, (int)EventSession.Player.EndlessTower.Chance);

            // Away past the period's end (the end moved up as much): back in the game, the period has ended.
            Engine.Pause(true);
            OnyxController.Instance.TowerBoard.ResetDate = DateTime.Now.AddSeconds(-1);
            Engine.Pause(false);
            Assert.Equal("Event Ended", ui.EventInfoViewer.Period.text);
        }
    }

    // Job 40: a run costs a chance and opens the next floor; with none left an elixir buys one.
    [Fact]
    public void TowerRunUsesAChanceAndAnElixirBuysAnother()
    {
        using (var s = new EventSession()) {
            s.SignIn();
            EventPageUIController ui = s.OpenEventPage();
            PlayerEndlessTower tower = EventSession.Player.EndlessTower;

            EventSession.Tap(ui.BattlePanel, "Battle");
            Assert.Equal(2, (int)tower.Chance);
            Assert.Equal(1, (int)tower.Floor);
            Assert.True(ui.NextFloorPanel.activeSelf);
            Assert.False(ui.BattlePanel.activeSelf);
            Assert.Equal("100%", ui.NextFloorViewer.Health.text);

            // Back on the page after the device's culture changed: today's refill is not given again.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                ui = s.OpenEventPage();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal(2, (int)tower.Chance);

            // Back on the page with no chances left: the warning, then an elixir for a new run.
            tower.Chance = 0;
            ui.NextFloorPanel.SetActive(false);
            ui.BattlePanel.SetActive(true);
            EventSession.Player.PlayerEnergy.Elixir = 2;
            EventSession.Tap(ui.BattlePanel, "Battle");
            Assert.True(ui.ChanceWarningPanel.activeSelf);
            Assert.Equal("2", ui.ChanceWarningViewer.CurrentDiamondText.text);

            EventSession.Tap(ui.ChanceWarningPanel, "Buy");
            Assert.Equal(1, (int)EventSession.Player.PlayerEnergy.Elixir);
            Assert.Equal(0, (int)tower.Chance);
            Assert.Equal(1, (int)tower.Floor);
            Assert.False(ui.ChanceWarningPanel.activeSelf);
            Assert.True(ui.NextFloorPanel.activeSelf);
        }
    }

    // Job 41: coins earned count for this period and reach both score servers.
    [Fact]
    public void CoinsEarnedAreSentToTheCoinBoard()
    {
        using (var s = new EventSession()) {
            s.SignIn();
            s.OpenEventPage();
            CoinEventController.Instance.OnCoinEarned(120);
            CoinEventController.Instance.OnCoinEarned(80);
            Engine.Run(0.5f);
            Assert.Equal(200, PlayerPrefs.GetInt("mr_player_income"));

            var board = OnyxController.Instance.CoinBoard;
            bool loaded = false;
            board.LoadPage(0, r => loaded = true);
            Assert.True(EventSession.Run(() => loaded));
            Assert.Equal(200, board.YourScore);
            Assert.Equal(1, board.YourRank);
        }
    }

    // Job 43 and 44: the boards list the players by their profile names; the prize table lists the ranges.
    [Fact]
    public void LeaderboardsShowProfileNamesAndThePrizeTable()
    {
        using (var s = new EventSession()) {
            // Another player on both boards first.
            OnyxManager onyx = OnyxManager.Instance;
            ServerResponseMessage answer = null;
            onyx.User.RegisterByEmail("jane.doe@example.com", "secret", r => answer = r);
            Assert.True(EventSession.Run(() => answer != null && onyx.User.IsAuthenticated));
            int sent = 0;
            OnyxController.Instance.TowerBoard.SendScore(500, r => sent++);
            OnyxController.Instance.CoinBoard.SendScore(900, r => sent++);
            Assert.True(EventSession.Run(() => sent == 2));
            onyx.User.Logout();

            s.SignIn();
            int towerSent = 0;
            OnyxController.Instance.TowerBoard.SendScore(300, r => towerSent++);
            Assert.True(EventSession.Run(() => towerSent == 1));

            EventPageUIController ui = s.OpenEventPage();
            LeaderboardViewer board = ui.LeaderboardViewer;
            Assert.True(EventSession.Run(() => board.EndlessViewer.Items[1].Name.text.Length > 0));
            Assert.Equal("Jane", board.EndlessViewer.Items[0].Name.text);
            Assert.Equal("500", board.EndlessViewer.Items[0].Score.text);
            Assert.Equal("Player", board.EndlessViewer.Items[1].Name.text);
            Assert.True(board.EndlessViewer.Items[1].PlayerHighlight.activeSelf);
            Assert.Equal("300", ui.EventInfoViewer.HighScore.text);
            Assert.EndsWith("Days Left", ui.EventInfoViewer.Period.text);

            EventSession.Tap(board.gameObject, "Coin Collector");
            Assert.True(EventSession.Run(() => board.CoinViewer.Items[0].Name.text.Length > 0));
            Assert.Equal("Jane", board.CoinViewer.Items[0].Name.text);
            Assert.False(board.CoinViewer.Items[1].gameObject.activeSelf);
            Assert.False(board.CoinViewer.PlayerData.gameObject.activeSelf);

            PrizeInfoItem[] prizes = ui.PrizeInfoViewer.Items;
            Assert.Equal("1 ~ 1", prizes[0].Rank.text);
            Assert.Equal("x 100", prizes[0].Amount.text);
            Assert.Equal("11 ~ 50", prizes[3].Rank.text);
            Assert.Equal("Prize 1", prizes[3].Icon.sprite.name);
        }
    }

    // Job 45: after the period ends, the prize for the last rank comes once and is credited on claim,
    // though the other board, not played, has none.
    [Fact]
    public void PrizesOfTheEndedPeriodAreClaimedOnce()
    {
        using (var s = new EventSession(new OnyxServerSettings { PeriodSeconds = 4 })) {
            s.SignIn();
            s.OpenEventPage();
            // Coins earned in one period (periods count real seconds), then on to the next.
            WaitForNextPeriod(4);
            CoinEventController.Instance.OnCoinEarned(50);
            Engine.Run(1f);
            WaitForNextPeriod(4);
            int gems = EventSession.Player.PlayerData.PremiumMoney;
            EventPageUIController ui = s.OpenEventPage();
            Assert.True(EventSession.Run(() => ui.ClaimPrizeViewer.CoinPrize.gameObject.activeSelf));
            Assert.True(ui.ClaimPrizePanel.activeSelf);
            Assert.False(ui.ClaimPrizeViewer.TowerPrize.gameObject.activeSelf);
            Assert.Equal("1", ui.ClaimPrizeViewer.CoinPrize.Rank.text);
            Assert.Equal("100", ui.ClaimPrizeViewer.CoinPrize.AmountPrize.text);

            // The game restarted before the claim: the prize is still held.
            s.Restart();
            ui = s.OpenEventPage();
            Assert.True(ui.ClaimPrizePanel.activeSelf);
            Assert.Equal("100", ui.ClaimPrizeViewer.CoinPrize.AmountPrize.text);

            EventSession.Tap(ui.ClaimPrizePanel, "Claim");
            Assert.Equal(gems + 100, (int)EventSession.Player.PlayerData.PremiumMoney);
            Assert.False(ui.ClaimPrizePanel.activeSelf);
            Assert.False(LBPrizeController.Instance.HavePrize());

            // Back again: the server gives each prize once.
            ui = s.OpenEventPage();
            Engine.Run(1f);
            Assert.False(ui.ClaimPrizePanel.activeSelf);
            Assert.Equal(gems + 100, (int)EventSession.Player.PlayerData.PremiumMoney);
        }
    }

    static void WaitForNextPeriod(int seconds)
    {
        double now = (DateTime.UtcNow - new DateTime(2018, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        System.Threading.Thread.Sleep((int)((seconds - now % seconds) * 1000) + 100);
    }

    // Job 76: the tower tutorial shows on the first visit only.
    [Fact]
    public void TowerTutorialShowsOnTheFirstVisitOnly()
    {
        using (var s = new EventSession()) {
            s.SignIn();
            EventPageUIController ui = s.OpenEventPage();
            EndlessTutorialViewer tutorial = ui.TutorialController.EndlessTowerTutorial;
            Assert.True(tutorial.IntroductionPanel.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("mr_endless_tutorial"));

            EventSession.Tap(tutorial.IntroductionPanel, "Close");
            Assert.False(tutorial.IntroductionPanel.activeSelf);

            ui = s.OpenEventPage();
            Engine.Run(0.5f);
            Assert.False(ui.TutorialController.EndlessTowerTutorial.IntroductionPanel.activeSelf);
        }
    }
}
