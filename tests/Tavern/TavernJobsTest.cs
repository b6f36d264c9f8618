/*
 * Plays tavern features from their entry points in a booted game. It covers the story customer and
 * her order, a save past the last story order, the mission card, the fairy and gnome gifts, the
 * advert board, daily login, the hunter, the rate prompt, a shortcut, energy refill, the wardrobe,
 * the tutorials and achievements. Most tests start from Tavern.Settled, which writes a save past
 * the opening. They launch with s.Start, type taps into the host and let the engine run. Several
 * call Start again to check what a relaunch reads back from PlayerPrefs and
 * LocalStorageRepository.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 5-16, 20, 21, 57, 58, 72, 73 and 75, each from its entry point in the tavern the host builds.
public class TavernJobsTest
{
    /// <summary>
    /// Both properties read the live singletons on each use, so after a Start they reflect the
    /// state of the new launch.
    /// </summary>
    static PlayerDataController Player { get { return PlayerDataController.Instance; } }
    static Restaurant Restaurant { get { return OrderController.Instance.MyRestaurant; } }

    [Fact]
    public void StoryCustomerTellsTheOpeningThenTheOrderIsOnAndATapGetsHerLine()
    {
        // Starting without Settled leaves no restaurant save, so the opening story plays.
        using (var s = new BootSession().SkipComic())
        {
            s.Start();
            MainOrderEventController story = MainOrderEventController.Instance;
            // Up to 30 s lets the intro run until the first line and its Next button are up.
            Assert.True(Engine.RunUntil(() => story.NextButton.activeSelf, 30f));
            Assert.Equal("Aunt Mira", story.NameText.text);
            Assert.StartsWith("Oh, a new tavern!", story.MainText.text);
            // The order stays off until the story has been read through.
            Assert.False(Restaurant.IsMainTriggered);
            // No way into the kitchen while she tells it.
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>(), b => b.name == "Orders");

            s.ReadStory();
            Assert.True(Restaurant.IsMainTriggered);
            // The flag is also in the saved restaurant JSON, so it survives a restart.
            Assert.Contains("\"IsMainTriggered\":true", (string)LocalStorageRepository.GetString("mr_resto"));

            // Tapping the customer after the story shows her order line within 3 s.
            s.Type("tap Customer 0(Clone)/Tap", 3f);
            Assert.True(story.NPCBubble.activeSelf);
            Assert.Equal("A Jelly Soup, please!", story.NPCText.text.Trim());
        }
    }

    [Fact]
    public void ServedStoryOrderEndsWithTheFarewellAndTheRecipeGift()
    {
        using (var s = Tavern.Settled())
        {
            s.Start();
            Order order = GameDataInitiator.Instance.OrderList.MainOrders[0];
            // Exactly the quantities that order 0 lists are added, so the ingredients are there
            // when the order is served.
            for (int i = 0; i < order.IngredientIds.Length; i++)
                Player.Inventory.AddIngredient(order.IngredientIds[i], order.IngredientQty[i]);
            OrderController.Instance.InitiateEndEvent();
            // Money is read after serving, so the final check shows that the price is paid only in
            // the end scene after the restart.
            int money = Player.PlayerData.Money;
            // Served, the story order keeps its dish for the end scene: a side order for the same dish is not served.
            Restaurant.SideOrderId[0] = 4; // Soup to Go, a Jelly Soup as the story order
            Assert.False(Restaurant.CompleteSideOrder(0));

            s.Start();
            // The relaunch plays the farewell, and reading it through ends on the recipe gift.
            s.ReadStory();
            Assert.True(TavernUIController.Instance.RecipeGiftPanel.activeSelf);
            Assert.True(Player.Inventory.RecipeUnlock[order.RecipeRewardId]);
            // The story moves from order 0 to order 1, and the end flag is cleared for the new
            // order.
            Assert.Equal(1, (int)Restaurant.MainOrderId);
            Assert.False(Restaurant.IsMainEnd);
            Assert.Equal(money + order.Price, (int)Player.PlayerData.Money);
        }
    }

    [Fact]
    public void SaveBeyondTheLastStoryOrderLoadsWithARepeatOrderAndNewSideOrders()
    {
        // Order 99 stands past the last story order, which the test name and the checks below
        // treat as the case.
        using (var s = Tavern.Settled(99))
        {
            s.Start();
            Assert.True(Restaurant.IsLoaded);
            Assert.True(Restaurant.IsMainFinished2);
            // The loaded save ends on an id that exists in MainOrders, and five side orders are
            // dealt.
            Assert.True(GameDataInitiator.Instance.OrderList.MainOrders.ContainsKey(Restaurant.MainOrderId));
            Assert.Equal(5, Restaurant.SideOrderId.Length);
        }
    }

    [Fact]
    public void MissionCardShowsTheDishesTheStoryOrderNeeds()
    {
        // Story order 2 needs two dishes, so index 1 is its second dish.
        using (var s = Tavern.Settled(2))
        {
            s.Start();
            s.Type("tap Mission");
            MissionViewer card = UnityEngine.Object.FindObjectOfType<MissionViewer>();
            Order order = GameDataInitiator.Instance.OrderList.MainOrders[2];
            Assert.Equal(2, order.IngredientIds.Length);
            Assert.Equal("x " + order.IngredientQty[1], card.NeededDishes[1].GiftyQty.text);
            // The detail container stays hidden while the dish is not ready.
            Assert.False(card.NeededDishes[1].DetailContainer.activeSelf);

            // Opened again, the card shows the order of the moment and what is ready for it.
            s.Type("tap Mission/Close");
            // Adding the second dish's quantity makes the card show it as ready once it is opened
            // again.
            Player.Inventory.AddIngredient(order.IngredientIds[1], order.IngredientQty[1]);
            s.Type("tap Mission");
            Assert.True(card.NeededDishes[1].DetailContainer.activeSelf);
            // The order id is changed directly, and the card picks it up only when it is closed
            // and opened again.
            Restaurant.MainOrderId = 3;
            s.Type("tap Mission/Close");
            s.Type("tap Mission");
            Assert.False(card.NeededDishes[1].gameObject.activeSelf);   // order 3 needs one dish
        }
    }

    [Fact]
    public void FairySentOutComesBackWithTwoToFourOfOneIngredientThenRests()
    {
        using (var s = Tavern.Settled())
        {
            s.Start();
            Fairy fairy = FairyController.Instance.MyFairy;
            // Ten seconds after the tap cover her trip out and back.
            s.Type("tap Fairy/Tap", 10f);
            // -1 marks an empty gift slot.
            int[] gifts = fairy.GiftIds.Where(id => id != -1).ToArray();
            Assert.InRange(gifts.Length, 2, 4);
            // Every gift is the same ingredient.
            Assert.Single(gifts.Distinct());
            Assert.True(fairy.IsResting());
            // One hunt adds one FairyHunt point.
            Assert.Equal(1, Player.Achievement.GetCurrentPoint((int)PlayerAchievement.AchievementType.FairyHunt));

            // A resting fairy is not sent again.
            s.Type("tap Fairy/Tap", 10f);
            // A second tap while she rests leaves the number of filled slots unchanged.
            Assert.Equal(gifts.Length, fairy.GiftIds.Count(id => id != -1));
        }
    }

    [Fact]
    public void FairySaveOfAnOlderVersionWithFewerGiftSlotsLoadsTheNewSlotsEmpty()
    {
        using (var s = Tavern.Settled())
        {
            // An older save with three slots, one of them holding ingredient 2, and a golden time
            // of now.
            LocalStorageRepository.SetString("mr_fairy", JsonUtility.ToJson(new Fairy { GiftIds = new[] { 2, -1, -1 }, LastGoldenTime = DateTime.UtcNow.ToString() }));
            s.Start();
            Fairy fairy = FairyController.Instance.MyFairy;
            // The loaded fairy has 100 slots: the saved gift kept, and the added slots set to -1.
            Assert.Equal(100, fairy.GiftIds.Length);
            Assert.Equal(new[] { 2 }, fairy.GiftIds.Where(id => id != -1));
        }
    }

    [Fact]
    public void FairyDueForTheGoldenHuntBringsItAfterTheDeviceCultureChanged()
    {
        using (var s = Tavern.Settled())
        {
            // Sent for gold two hours ago on a device in English.
            string goldenTime = DateTime.UtcNow.AddHours(-2).ToString(new System.Globalization.CultureInfo("en-US"));
            LocalStorageRepository.SetString("mr_fairy", JsonUtility.ToJson(new Fairy { GiftIds = Enumerable.Repeat(-1, 100).ToArray(), LastGoldenTime = goldenTime }));
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                s.Start();
                s.Type("tap Fairy/Tap", 10f);
                // Sixty filled slots mark the golden hunt, the same count the fairy tutorial test
                // expects.
                Assert.Equal(60, FairyController.Instance.MyFairy.GiftIds.Count(id => id != -1));
            }
            finally
            {
                // The culture is restored in finally so that later tests are not affected.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }

    [Fact]
    public void TappedFairyGiftGoesIntoTheInventory()
    {
        using (var s = Tavern.Settled())
        {
            s.Start();
            s.Type("tap Fairy/Tap", 10f);
            Fairy fairy = FairyController.Instance.MyFairy;
            // The first gift's id and the filled-slot count are taken before the tap.
            int id = fairy.GiftIds[0], left = fairy.GiftIds.Count(g => g != -1);
            int had = Player.Inventory.GetIngredientQty(id);

            s.Type("tap Gift 0/Tap", 3f);
            // Tapping Gift 0 adds one of that ingredient and removes one slot from the saved
            // fairy.
            Assert.Equal(had + 1, Player.Inventory.GetIngredientQty(id));
            Fairy saved = JsonUtility.FromJson<Fairy>((string)LocalStorageRepository.GetString("mr_fairy"));
            Assert.Equal(left - 1, saved.GiftIds.Count(g => g != -1));
        }
    }

    [Fact]
    public void GnomeGivesOneGiftADayAndRefusesASecondTap()
    {
        // Story order 1 is set so the gnome is present.
        using (var s = Tavern.Settled(1))
        {
            s.Start();
            int elixirs = Player.PlayerEnergy.Elixir, stock = Player.Inventory.IngredientInventory.Sum(i => (int)i.Quantity);
            s.Type("tap Gnome/Tap", 3f);
            Assert.True(TavernUIController.Instance.GnomeGiftPanel.activeSelf);
            // Elixir and ingredient totals are both compared, because the gift is either one
            // elixir or 10 to 30 of one ingredient.
            int gained = Player.PlayerEnergy.Elixir - elixirs + Player.Inventory.IngredientInventory.Sum(i => (int)i.Quantity) - stock;
            Assert.True(gained == 1 || gained >= 10, "one elixir or 10-30 of an ingredient, got " + gained);
            // The day of the click is stored as whole UTC days since a fixed epoch, and the same
            // count is computed here.
            Assert.Equal((int)(DateTime.UtcNow - new DateTime(2000, 1, 1)).TotalDays, (int)LocalStorageRepository.GetInt("mr_gnome_last_click"));

            s.Type("tap Gnome Gift/Panel/OK", 1f);
            int after = Player.PlayerEnergy.Elixir + Player.Inventory.IngredientInventory.Sum(i => (int)i.Quantity);
            // A second tap in the same launch, and another after a relaunch, add nothing, and the
            // gift panel stays shut.
            s.Type("tap Gnome/Tap", 3f);
            s.Start();
            s.Type("tap Gnome/Tap", 3f);
            Assert.False(TavernUIController.Instance.GnomeGiftPanel.activeSelf);
            Assert.Equal(after, Player.PlayerEnergy.Elixir + Player.Inventory.IngredientInventory.Sum(i => (int)i.Quantity));
        }
    }

    [Fact]
    public void AdvertAtTheBoardOffersCoinsByLevelMovesOnWhenClosedAndStartsTheCooldownWhenWatched()
    {
        using (var s = Tavern.Settled())
        {
            // The reward index is reset to 0, where the first offer is coins; the ads timer key is
            // set to now before launch.
            PlayerPrefs.SetInt("mr_reward_index", 0);
            LocalStorageRepository.SetString("mr_last_ads_timer", DateTime.UtcNow.ToString());
            s.Start();
            s.Type("tap Ads/Tap", 0.5f);
            // The offer scales with level; at level 3, for example, it reads x1500.
            Assert.Equal("x" + 500 * Player.PlayerData.Level, TavernUIController.Instance.AdsGiftViewer.ConfirmCoinQty.text);

            // Closed unwatched, the offer moves on to the golden fairy after its 3 minutes.
            s.Type("tap Confirm/Close", 181f);
            s.Type("tap Ads/Tap", 0.5f);
            Assert.True(TavernUIController.Instance.AdsGiftViewer.ConfirmGoldenGift.activeSelf);

            // Six seconds cover the watched advert, after which the golden gift shows and the
            // board's advert hides.
            s.Type("tap Watch", 6f);
            Assert.True(TavernUIController.Instance.AdsGiftViewer.GoldenGift.activeSelf);
            Assert.False(UnityEngine.Object.FindObjectOfType<TavernAdsController>().AdsVisual.gameObject.activeSelf);
            var cooldown = new TavernAds();
            // A new TavernAds reads the saved cooldown start, and it reports no advert available.
            cooldown.Init();
            Assert.False(cooldown.IsAdsAvailable());

            // Away for the whole cooldown (its start moved back as much): back in the game, the advert is there.
            var ads = UnityEngine.Object.FindObjectOfType<TavernAdsController>();
            // With the engine paused, the saved start is moved back by a whole cooldown and
            // re-read, so the first frames after unpausing find the cooldown over.
            Engine.Pause(true);
            LocalStorageRepository.SetString("mr_tavern_ads", DateTime.UtcNow.AddSeconds(-TavernAds.CoolDown).ToString(System.Globalization.CultureInfo.InvariantCulture));
            ads.TavernAds.Init();
            Engine.Pause(false);
            Engine.Run(1f);
            Assert.True(ads.AdsVisual.gameObject.activeSelf);
        }
    }

    [Fact]
    public void DailyLoginGivesTheDayOneRewardOnceADayAndShowsTheCycle()
    {
        using (var s = Tavern.Settled())
        {
            // Marking the kitchen tutorial done lets the daily login come up, since Settled leaves
            // that flag unset.
            PlayerPrefs.SetInt("mr_kitchen_tutorial", 1);
            s.Start();
            Engine.Run(1f);
            Assert.True(TavernUIController.Instance.DailyLoginPanel.activeSelf);
            // Money reads 100 after the day-one claim, and it still reads 100 after a relaunch on
            // the same day.
            Assert.Equal(100, (int)Player.PlayerData.Money);
            Assert.True(TavernUIController.Instance.LoginRewardViewer.Items[0].ClaimedIcon.activeSelf);
            Assert.False(TavernUIController.Instance.LoginRewardViewer.Items[1].ClaimedIcon.activeSelf);
            Sprite carrot = IngredientResourcesRepository.Instance.GetIngredientSprite(4); // day 2: five carrots
            Assert.NotNull(carrot);
            Assert.Same(carrot, TavernUIController.Instance.LoginRewardViewer.Items[1].ItemIcon.sprite);

            s.Type("tap Login Reward/Panel/OK", 1f);
            s.Start();
            Engine.Run(1f);
            // On the same day the panel does not come back.
            Assert.False(TavernUIController.Instance.DailyLoginPanel.activeSelf);
            Assert.Equal(100, (int)Player.PlayerData.Money);
        }
    }

    [Fact]
    public void HunterSentToAMapHuntsThere()
    {
        using (var s = Tavern.Settled())
        {
            var hunter = new Hunter();
            // Two upgrades on a Hunter written before launch raise map 0 to level 2.
            hunter.UpgradeMap(0);
            hunter.UpgradeMap(0);
            s.Start();
            s.Type("tap Hunter/Tap", 0.5f);
            Assert.True(TavernUIController.Instance.HunterSelectionPanel.activeSelf);
            MapItemViewer map = UnityEngine.Object.FindObjectOfType<MapItemViewer>();
            // Level 2: the base 50% plus 3.
            Assert.Equal("53%", map.CatchRate.text);

            s.Type("tap Map(Clone)/Choose", 0.5f);
            Assert.True(TavernUIController.Instance.MapSelectedPanel.activeSelf);
            Assert.False(TavernUIController.Instance.HunterSelectionPanel.activeSelf);
            // A new Hunter's Init reads the saved state: map 0 chosen and a checkpoint still
            // ahead.
            Hunter saved = new Hunter();
            saved.Init();
            Assert.Equal(0, saved.CurrentMapId);
            Assert.True(saved.GetNearestCheckPoint() > DateTime.UtcNow);

            // While he is out, a tap shows the same chance.
            s.Type("tap Map Selected/OK", 0.5f);
            s.Type("tap Hunter/Tap", 0.5f);
            // While he is out, the waiting view shows the same 53%.
            Assert.Equal("53%", HunterController.Instance.WaitingViewer.Percentage.text);
        }
    }

    [Fact]
    public void HuntersCatchComesIntoTheInventoryAtTheCheckpoint()
    {
        using (var s = Tavern.Settled())
        {
            var hunter = new Hunter();
            // One upgrade with map 0 set up and a last check two hours ago makes a checkpoint due
            // at launch; map 0's chance is 50%.
            hunter.UpgradeMap(0);
            hunter.SetUpMap(0);
            hunter.LastCheck = DateTime.UtcNow.AddHours(-2).ToString();
            hunter.Save();
            s.Start();
            // A seed whose first roll is under the map's 50% chance.
            int seed = Enumerable.Range(0, 100).First(n => { UnityEngine.Random.InitState(n); return UnityEngine.Random.Range(0, 100) < 50; });
            // The seed is set again just before the tap, so the hunter's roll starts from the
            // first value that was checked.
            UnityEngine.Random.InitState(seed);
            Ingredient meat = GameDataInitiator.Instance.IngredientsList.GetIngredient(GameDataInitiator.Instance.MonsterList.Monsters[0].IngredientId);

            s.Type("tap Hunter/Tap", 1f);
            Assert.True(TavernUIController.Instance.HunterGiftPanel.activeSelf);
            // A successful catch adds exactly the monster ingredient's base drop quantity and one
            // HunterCheck point.
            Assert.Equal((int)meat.BaseDropQty, Player.Inventory.GetIngredientQty(meat.Id));
            Assert.Equal(1, Player.Achievement.GetCurrentPoint((int)PlayerAchievement.AchievementType.HunterCheck));

            // The next checkpoint is an hour away: a tap now shows where he hunts.
            s.Type("tap Hunter Gift/Panel/OK", 0.5f);
            s.Type("tap Hunter/Tap", 0.5f);
            Assert.True(TavernUIController.Instance.HunterWaitingPanel.activeSelf);
            // The waiting tap adds nothing more.
            Assert.Equal((int)meat.BaseDropQty, Player.Inventory.GetIngredientQty(meat.Id));
        }
    }

    [Fact]
    public void HunterWithoutAMapSendsThePlayerToTheCartographer()
    {
        using (var s = Tavern.Settled())
        {
            s.Start();
            s.Type("tap Hunter/Tap", 0.5f);
            HunterWarningViewer warning = UnityEngine.Object.FindObjectOfType<HunterWarningViewer>();
            // Without a map, the warning offers the purchase rather than a level requirement, and
            // Cartographer opens the market on its map tab.
            Assert.True(warning.WarningBuy.activeSelf);
            Assert.False(warning.WarningLevel.activeSelf);

            s.Type("tap Cartographer", 0.5f);
            Assert.Equal("Market", s.Scene);
            Assert.True(MarketUIController.Instance.Tabs[MarketUIController.MAP].activeSelf);
        }
    }

    [Fact]
    public void RatePromptComesBackADayAfterLaterAndNeverAfterRating()
    {
        using (var s = Tavern.Settled())
        {
            // A cancel two days ago makes the prompt due at launch.
            LocalStorageRepository.SetString("mr_last_cancel_rate", DateTime.UtcNow.AddDays(-2).ToString());
            s.Start();
            Engine.Run(1f);
            Assert.True(TavernUIController.Instance.RateUsPanel.activeSelf);

            s.Type("tap Later", 0.5f);
            Assert.False(TavernUIController.Instance.RateUsPanel.activeSelf);
            // Later stores the current UTC time, so the prompt stays away on the next launch.
            Assert.True(DateTime.UtcNow - Convert.ToDateTime((string)LocalStorageRepository.GetString("mr_last_cancel_rate")) < TimeSpan.FromMinutes(1));
            s.Start();
            Engine.Run(1f);
            Assert.False(TavernUIController.Instance.RateUsPanel.activeSelf);

            LocalStorageRepository.SetString("mr_last_cancel_rate", DateTime.UtcNow.AddDays(-2).ToString());
            s.Start();
            Engine.Run(1f);
            s.Type("tap Rate", 0.5f);
            // Rating stores mr_has_rate as 1.
            Assert.Equal(1, (int)LocalStorageRepository.GetInt("mr_has_rate"));
        }
    }

    [Fact]
    public void ShortcutOpensTheKitchenOnItsInventory()
    {
        using (var s = Tavern.Settled())
        {
            s.Start();
            s.Type("tap Shortcuts/Kitchen Door/Inventory", 0.5f);
            Assert.Equal("Kitchen", s.Scene);
            Assert.True(KitchenUIController.Instance.InventoryPanel.activeSelf);
            // The shortcut flag reads 0 once the kitchen has opened on the inventory.
            Assert.Equal(0, (int)LocalStorageRepository.GetInt("mr_sc_invent"));
        }
    }

    [Fact]
    public void OutOfEnergyTheBubbleOpensTheRefillAndAnElixirGivesOneBack()
    {
        using (var s = Tavern.Settled())
        {
            s.Start();
            // Five uses empty the energy, and one elixir is added for the refill.
            for (int i = 0; i < 5; i++)
                Player.PlayerEnergy.UseEnergy();
            Player.PlayerEnergy.AddElixir(1);
            Engine.Run(0.5f);

            s.Type("tap Refill", 0.5f);
            Assert.True(TavernUIController.Instance.NoEnergyPanel.activeSelf);
            s.Type("tap Drink", 0.5f);
            Assert.Equal(1, (int)Player.PlayerEnergy.Energy);
            Assert.Equal(0, (int)Player.PlayerEnergy.Elixir);
            Assert.Contains("\"Elixir\"", (string)LocalStorageRepository.GetString("mr_player_energy"));
            // Drinking gives one energy and uses the elixir, which is saved with the energy, and
            // the elixir button turns off once none is left.
            Assert.False(TavernUIController.Instance.NoEnergyViewer.ElixirButton.interactable);
        }
    }

    [Fact]
    public void WardrobeEquipsAnOwnedCostumeAndFairySkinButNotALockedOne()
    {
        using (var s = Tavern.Settled())
        {
            s.Start();
            // Armor 2 and skin 4 are unlocked, while costume 3 stays locked.
            Player.Tailor.UnlockArmor(2);
            Player.Skin.UnlockSkins(4);
            s.Type("tap Wardrobe", 0.5f);
            Assert.False(PlayerUIController.Instance.CostumeViewer.CostumeTabViewer.Items[3].EquipButton.interactable);

            s.Type("tap Costumes/Item 2/Equip", 0.5f);
            s.Type("tap Fairy Skins/Item 4/Equip", 0.5f);
            // The tap on the locked costume does not change the equipped armor, and both choices
            // survive a relaunch.
            s.Type("tap Costumes/Item 3/Equip", 0.5f);
            Assert.Equal(2, (int)Player.Tailor.EquippedArmor);
            Assert.Equal(4, (int)Player.Skin.EquippedSkin);
            Assert.Equal("Equipped", PlayerUIController.Instance.CostumeViewer.CostumeTabViewer.Items[2].EquipLabel.text);

            s.Start();
            Assert.Equal(2, (int)Player.Tailor.EquippedArmor);
            Assert.Equal(4, (int)Player.Skin.EquippedSkin);
        }
    }

    [Fact]
    public void AfterTheOpeningTheFairyGivesTheFirstWeaponAndSendsThePlayerToTheDungeon()
    {
        // A fresh save plays the opening, and reading it through leads to the first-weapon panel
        // and stores mr_weapon_trigger as 1.
        using (var s = new BootSession().SkipComic())
        {
            s.Start();
            s.ReadStory();
            TavernTutorialController tutorial = TavernUIController.Instance.TutorialController;
            Assert.True(tutorial.FirstWeaponTutorial.FirstWeaponPanel.activeSelf);
            Assert.Equal(1, (int)LocalStorageRepository.GetInt("mr_weapon_trigger"));

            s.Type("tap First Weapon Panel/Next", 0.5f);
            s.Type("tap Go", 0.5f);
            // Go sends the player to the tutorial floor selection scene.
            Assert.Equal("TutorialFloorSelection", s.Scene);
        }
    }

    [Fact]
    public void AfterTheFirstWeaponTheFairySendsThePlayerToTheKitchenOnce()
    {
        using (var s = Tavern.Settled())
        {
            // Deleting the cook flag brings the kitchen tutorial back on a settled save.
            PlayerPrefs.DeleteKey("mr_cook_tutorial");
            s.Start();
            Assert.True(TavernUIController.Instance.TutorialController.KitchenTutorial.KitchenTutorialPanel.activeSelf);

            s.Type("tap Kitchen Tutorial Panel/Next", 0.5f);
            s.Type("tap Force Kitchen Panel/Go", 0.5f);
            Assert.Equal("Kitchen", s.Scene);
            // Reaching the kitchen ends it (the flag the daily login waits for).
            Assert.Equal(1, (int)LocalStorageRepository.GetInt("mr_kitchen_tutorial"));
            s.Start();
            // After it is done, the relaunched tavern holds no kitchen tutorial; a destroyed
            // object compares equal to null.
            Assert.True(TavernUIController.Instance.TutorialController.KitchenTutorial == null);
        }
    }

    [Fact]
    public void FirstFairySendOpensHerTutorialAndBringsTheGoldenHunt()
    {
        using (var s = Tavern.Settled())
        {
            // Deleting the flag makes this first send also open the fairy tutorial and bring the
            // golden hunt's 60 gifts.
            PlayerPrefs.DeleteKey("mr_fairy_tutorial");
            s.Start();
            s.Type("tap Fairy/Tap", 10f);
            TavernTutorialController tutorial = TavernUIController.Instance.TutorialController;
            Assert.True(tutorial.FairyTutorial.FairyPanel.activeSelf);
            Assert.Equal(1, (int)LocalStorageRepository.GetInt("mr_fairy_tutorial"));
            Assert.Equal(60, FairyController.Instance.MyFairy.GiftIds.Count(id => id != -1));

            s.Type("tap Fairy Tutorial(Clone)/Panel/Close", 1f);
            Assert.False(tutorial.FairyTutorial.FairyPanel.activeSelf);
        }
    }

    [Fact]
    public void AReachedAchievementIsBadgedAndItsClaimPaysItsTier()
    {
        using (var s = Tavern.Settled())
        {
            s.Start();
            AchievementNotif notif = UnityEngine.Object.FindObjectOfType<AchievementNotif>();
            int recipes = (int)PlayerAchievement.AchievementType.RecipeLearnt;
            // Exactly enough RecipeLearnt points are added to reach 3, whatever the save already
            // held.
            Player.Achievement.AddAchievement(PlayerAchievement.AchievementType.RecipeLearnt, 3 - Player.Achievement.GetCurrentPoint(recipes));
            s.Type("call AchievementNotif.CheckNotif");
            Assert.True(notif.HasAchievement);

            int money = Player.PlayerData.Money;
            s.Type("call PlayerDataController.Achievement.ClaimAchievement " + recipes);
            // Claiming pays 100 and raises the achievement to level 1, after which the badge
            // clears.
            Assert.Equal(money + 100, (int)Player.PlayerData.Money);
            Assert.Equal(1, Player.Achievement.GetLevel(recipes));
            s.Type("call AchievementNotif.CheckNotif");
            Assert.False(notif.HasAchievement);
        }
    }
}
