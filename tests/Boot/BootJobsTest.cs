using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Analytics;
using Renvetra.Onyx.Core.Messages.Responses;
using UnityEngine;
using Xunit;

public class BootJobsTest
{
    [Fact]
    public void BootLoadsTheDataAndANewSaveWithTheStartingSwordDiamondsAndRecipe()
    {
        using (var s = new BootSession())
        {
            s.Start();
            // Start returns only once the scene has left Boot, or after 10 s, so both the tables
            // and the save must be ready by then.
            Assert.True(GameDataInitiator.Instance.IsLoaded && s.Player.IsLoaded);
            PlayerData data = s.Player.PlayerData;
            // A fresh save holds sword 0 at equip level 1, the starting diamonds, recipe 0 and
            // level 1.
            Assert.Equal(0, (int)data.SwordId);
            Assert.Equal(1, data.GetEquipLevel(0));
            Assert.Equal(Constant.INIT_DIAMOND, (int)data.PremiumMoney);
            Assert.True(s.Player.Inventory.RecipeUnlock[0]);
            Assert.Equal(1, data.Level);

            // The next starts read the save back: the diamonds are not given twice, and the coins stay.
            s.Start();
            // Relaunch keeps the session's PlayerPrefs folder, so the start above loaded the save
            // the first start wrote.
            Assert.Equal(Constant.INIT_DIAMOND, (int)s.Player.PlayerData.PremiumMoney);
            s.Player.PlayerData.AddMoney(120);
            // The test never saves, so reading 120 after this restart shows the game's own code
            // wrote the coins to PlayerPrefs.
            s.Start();
            Assert.Equal(120, (int)s.Player.PlayerData.Money);
            Assert.Equal(Constant.INIT_DIAMOND, (int)s.Player.PlayerData.PremiumMoney);
            // Still one equip, so the starting sword is not added again to a loaded save.
            Assert.Single(s.Player.PlayerData.Equips);
        }
    }

    [Fact]
    public void VersionCheckBlocksAGameBelowTheMinimumBundleAndOffersANewerOne()
    {
        using (var s = new BootSession())
        {
            // A minimum bundle one above the game's own blocks the launch.
            s.Server.Settings.MinBundle = VersionManager.CURRENT_ANDROID_BUNDLE + 1;
            s.Start();
            // The boot never moves on here, so Start waits out its full 10 s.
            Assert.Equal("Boot", s.Scene);
            Assert.True(SceneLoader.Instance.ForceUpdatePanel.activeSelf);
            // The current version is written to storage even on a blocked launch.
            Assert.Equal(VersionManager.CURRENT_ANDROID_VERSION, (string)LocalStorageRepository.GetString("mr_version"));

            s.Server.Settings.MinBundle = VersionManager.CURRENT_ANDROID_BUNDLE;
            // The minimum is met but a newer bundle is on offer, so the optional panel shows;
            // Later lets the boot go on, and with the comic unseen it lands in Comic.
            s.Server.Settings.AndroidBundle = VersionManager.CURRENT_ANDROID_BUNDLE + 1;
            s.Start();
            Assert.Equal("Boot", s.Scene);
            Assert.True(SceneLoader.Instance.UpdatePanel.activeSelf);
            s.Type("tap Later");
            Assert.Equal("Comic", s.Scene);
        }
    }

    [Fact]
    public void BootRestoresACachedOnyxSessionAndSetsUpTheEventBoards()
    {
        using (var s = new BootSession())
        {
            s.Start();
            // A fresh install has no session until the registration below.
            Assert.False(OnyxController.Instance.IsAuthenticated());
            ServerResponseMessage answer = null;
            // A request completes in the frame after it starts, so RunUntil steps frames until the
            // callback sets answer.
            OnyxController.Instance.Onyx.User.RegisterByEmail("chef@example.com", "secret", r => answer = r);
            Assert.True(Engine.RunUntil(() => answer != null, 10f));
            string userId = OnyxController.Instance.Onyx.User.Profile.UserId;

            // Relaunch clears the SDK singleton by reflection, so the session seen after this
            // start can only come from what the last run cached.
            s.Start();
            OnyxController onyx = OnyxController.Instance;
            Assert.True(onyx.IsAuthenticated());
            Assert.Equal(userId, onyx.Onyx.User.Profile.UserId);
            Assert.Equal("1", onyx.TowerBoard.Id);
            Assert.Equal("2", onyx.CoinBoard.Id);

            // The restored token is good for the server's boards.
            answer = null;
            // Loading a board with the restored token shows the server accepts it, not just that
            // it was read from storage.
            onyx.TowerBoard.LoadData(r => answer = r);
            Assert.True(Engine.RunUntil(() => answer != null, 10f));
            Assert.True(answer.IsSuccess);
            Assert.Equal("Endless Tower", onyx.TowerBoard.Name);
        }
    }

    [Fact]
    public void FirstRunPlaysTheComicIntoTheTavernAndTheNextStartGoesStraightThere()
    {
        using (var s = new BootSession())
        {
            s.Start();
            // No SkipComic and a new PlayerPrefs folder, so the first run goes to the comic.
            Assert.Equal("Comic", s.Scene);
            ComicPage[] pages = UnityEngine.Object.FindObjectOfType<ComicController>().Pages;
            // At first only the first panel of the first page shows. Tap 1 shows page 0 panel 1,
            // tap 2 shows page 1 panel 0, and taps 3 and 4 end in the tavern.
            Assert.True(pages[0].Panels[0].Panel.activeSelf);
            Assert.False(pages[0].Panels[1].Panel.activeSelf);

            s.Type("tap Next");
            Assert.True(pages[0].Panels[1].Panel.activeSelf);
            s.Type("tap Next");
            Assert.True(pages[1].Page.activeSelf && pages[1].Panels[0].Panel.activeSelf);
            s.Type("tap Next");
            s.Type("tap Next");
            Assert.Equal("Tavern", s.Scene);
            // This is the key SkipComic sets, so finishing the comic marks it seen in the same
            // way.
            Assert.Equal(1, (int)LocalStorageRepository.GetInt("mr_tutorial_first"));
            Assert.Single(AnalyticsService.Events, e => e.StartsWith("first_time type=FirstMainStory"));

            s.Start();
            Assert.Equal("Tavern", s.Scene);
            // Start clears the event list, so an empty list means this launch logged no first-time
            // event again.
            Assert.Empty(AnalyticsService.Events);
        }
    }

    [Fact]
    public void LevelUpGivesItsRecipeDiamondsAndEnergyAndShowsThePopupsInTurn()
    {
        using (var s = new BootSession().SkipComic())
        {
            s.Start();
            PlayerData data = s.Player.PlayerData;
            // Using a point first makes the level-up refill visible: energy goes from 5 to 4, then
            // back to 5.
            s.Player.PlayerEnergy.UseEnergy();
            var viewer = UnityEngine.Object.FindObjectOfType<LevelUpViewer>();

            // Levels[2] is the exp added; from a new save it brings the player to exactly level 2.
            data.AddExp(GameDataInitiator.Instance.LevelList.Levels[2]);
            Assert.Equal(2, data.Level);
            Assert.True(s.Player.Inventory.RecipeUnlock[6]);
            Assert.Equal(Constant.INIT_DIAMOND + Constant.LEVEL_UP_DIAMOND, (int)data.PremiumMoney);
            Assert.Equal(5, (int)s.Player.PlayerEnergy.Energy);
            Assert.Contains("level_up level=2", AnalyticsService.Events);
            Assert.True(viewer.LevelUpPanel.activeSelf);
            Assert.Equal("2", viewer.LevelText.text);

            // Each OK is found by a path under its panel, and each tap brings up the next popup in
            // turn: level, then recipe, then diamonds.
            s.Type("tap Level Up Panel/OK");
            Assert.True(viewer.RecipeReceivedPanel.activeSelf);
            Assert.Equal("Mashed Potato", viewer.RecipeName.text);
            s.Type("tap Recipe Panel/OK");
            Assert.True(viewer.DiamondReceivedPanel.activeSelf);
            Assert.Equal("x" + Constant.LEVEL_UP_DIAMOND, viewer.DiamondText.text);
            s.Type("tap Diamond Panel/OK");
            Assert.False(viewer.IsUIOpened);
        }
    }

    [Fact]
    public void CheatsGiveExpToTheTopLevelMoneyAndEveryRecipe()
    {
        using (var s = new BootSession().SkipComic())
        {
            s.Start();
            PlayerData data = s.Player.PlayerData;
            // The money cheat gives 100000 coins and 2000 diamonds on top of the starting ones.
            s.Type("call PlayerDataController.AddMoneyCheat");
            Assert.Equal(100000, (int)data.Money);
            Assert.Equal(Constant.INIT_DIAMOND + 2000, (int)data.PremiumMoney);

            // The exp cheat reaches the highest level key in the level table.
            s.Type("call PlayerDataController.AddExpCheat");
            Assert.True(data.IsMaxLevel);
            Assert.Equal(GameDataInitiator.Instance.LevelList.Levels.Keys.Max(), data.Level);

            s.Type("call PlayerDataController.AddAllRecipe");
            Assert.All(GameDataInitiator.Instance.RecipesList.Recipes.Keys, id => Assert.True(s.Player.Inventory.RecipeUnlock[id]));
        }
    }

    [Fact]
    public void EnergyDisplayCountsDownToTheNextPointAndShowsWhatCameBackWhileAway()
    {
        using (var s = new BootSession().SkipComic())
        {
            s.Start();
            var viewer = UnityEngine.Object.FindObjectOfType<PlayerEnergyViewer>();
            // At full energy the timer reads 00:00.
            Assert.Equal("5", viewer.EnergyText.text);
            Assert.Equal("00:00", viewer.Timer.text);

            // One point used starts the countdown just under five minutes, 04:5x after Start's
            // extra 0.2 s; 10 s later it reads 04:4x.
            s.Type("call PlayerEnergyViewer.Decrease");
            Assert.Equal("4", viewer.EnergyText.text);
            Assert.StartsWith("04:5", viewer.Timer.text);
            s.Type("wait 10");
            Assert.StartsWith("04:4", viewer.Timer.text);

            // Five minutes away from the game: on return one point has come back.
            PlayerEnergy energy = s.Player.PlayerEnergy;
            // LastUsed is stored as a string in the current culture. Setting it 5 min 1 s back is
            // just over one point's time, and pausing then resuming makes the game recount.
            energy.LastUsed = DateTime.UtcNow.AddMinutes(-5).AddSeconds(-1).ToString();
            Engine.Pause(true);
            Engine.Pause(false);
            Assert.Equal("5", viewer.EnergyText.text);

            // The same after the device's culture changed: one of two points has come back.
            s.Type("call PlayerEnergyViewer.Decrease");
            // After the second use energy is at 3, so one point back shows 4.
            s.Type("call PlayerEnergyViewer.Decrease");
            // The time is written in the invariant culture and read while the culture is th-TH,
            // whose calendar counts years differently. A 4 shows the stored time was still read
            // correctly.
            energy.LastUsed = DateTime.UtcNow.AddMinutes(-5).AddSeconds(-1).ToString(CultureInfo.InvariantCulture);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                Engine.Pause(true);
                Engine.Pause(false);
            }
            finally
            {
                // Culture is per thread and the tests share one process, so it is put back even
                // when the pause throws.
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal("4", viewer.EnergyText.text);
        }
    }
}
