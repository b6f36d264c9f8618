/*
 * Checks each shop tab of the market scene by calling row methods or typing taps, then reading
 * coins, diamonds, inventory, equipment, costume and storage state. Market boots past the comic,
 * adds the given coins, sets diamonds to exactly the given amount and moves to the market. Row
 * returns the first loaded component of a type that matches a predicate. Data reads
 * PlayerDataController's PlayerData on each use, so it stays current across scene moves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The market's jobs, from the buttons of the market scene the host builds.
public class MarketJobsTest
{
    // A started game moved on to the market, with coins and diamonds to spend.
    static BootSession Market(int coins, int diamonds)
    {
        var s = new BootSession().SkipComic();
        s.Start();
        s.Player.PlayerData.AddMoney(coins);
        // Diamonds are set rather than added by adding the difference. For example, 300 held with
        // 210 asked adds -90.
        s.Player.PlayerData.AddPremiumMoney(diamonds - (int)s.Player.PlayerData.PremiumMoney);
        s.Type("call SceneController.MoveToMarket");
        Assert.Equal("Market", s.Scene);
        return s;
    }

    static T Row<T>(System.Func<T, bool> which) where T : Component
    {
        // First throws when no loaded row matches, which fails the test.
        return Object.FindObjectsOfType<T>().First(which);
    }

    static PlayerData Data { get { return PlayerDataController.Instance.PlayerData; } }

    [Fact]
    public void GroceryRefusesABundleTheCoinsDoNotCoverAndSellsItWhenTheyDo()
    {
        using (var s = Market(0, 0))
        {
            // Rows with a negative IngredientId and rows under an active LockPanel are skipped.
            GroceryItemViewer row = Row<GroceryItemViewer>(r => r.IngredientId >= 0 && !r.LockPanel.activeSelf);
            int price = int.Parse(row.Price.text);

            // With 0 coins the buy changes nothing.
            row.Buy();
            Assert.Equal(0, (int)Data.Money);
            Assert.Equal(0, s.Player.Inventory.GetIngredientQty(row.IngredientId));

            Data.AddMoney(price + 5);
            // With price + 5 coins, 5 are left and the bundle adds 10 units.
            row.Buy();
            Assert.Equal(5, (int)Data.Money);
            Assert.Equal(10, s.Player.Inventory.GetIngredientQty(row.IngredientId));
            Engine.Run(2f);
            Assert.Equal("10", MarketUIController.Instance.InventPopUp.QuantityText.text);
        }
    }

    [Fact]
    public void GroceryBundleBoughtAgainWhileTheIconsOfTheFirstFlyShowsItsOwnIcons()
    {
        using (var s = Market(0, 0))
        {
            GroceryItemViewer row = Row<GroceryItemViewer>(r => r.IngredientId >= 0 && !r.LockPanel.activeSelf);
            Data.AddMoney(2 * int.Parse(row.Price.text));
            row.Buy();
            // The second buy comes 0.4 s after the first, while the first bundle's icons may still
            // be moving. Shortly after it, every mover is active.
            Engine.Run(0.4f);
            row.Buy();
            Engine.Run(0.3f);
            Assert.All(row.Mover, mover => Assert.True(mover.gameObject.activeSelf));
            Engine.Run(1f);
            // After both flights end, the popup totals both bundles: 10 + 10 = 20.
            Assert.Equal("20", MarketUIController.Instance.InventPopUp.QuantityText.text);
        }
    }

    [Fact]
    public void BlacksmithUpgradesTheSwordAndSellsTheNextWeaponOnceUnlocked()
    {
        using (var s = Market(1000, 0))
        {
            s.Type("tap Blacksmith Tab");
            BlacksmithItem sword = Row<BlacksmithItem>(r => r.EquipId == 0);
            int price = int.Parse(sword.Price.text);
            sword.ClickBuy();
            // One purchase takes the sword to level 2 and charges the price shown on its row.
            Assert.Equal(2, Data.GetEquipLevel(0));
            Assert.Equal(1000 - price, (int)Data.Money);

            // Below its level the pike's row is under its Lock panel, which takes the tap.
            BlacksmithItem pike = Row<BlacksmithItem>(r => r.EquipId == 1);
            Assert.True(pike.BuyButton.interactable && pike.LockPanel.activeSelf);
            // The pike's Buy button is interactable, but the typed tap lands on the lock panel, so
            // the pike stays at level 0.
            s.Type("tap BS Item(Clone)/Buy #2");
            Assert.Equal(0, Data.GetEquipLevel(1));

            // 100 exp unlocks the pike, and a direct ClickBuy then gives level 1 and sets its
            // UnlockEquips flag.
            Data.AddExp(100);
            pike.ClickBuy();
            Assert.Equal(1, Data.GetEquipLevel(1));
            Assert.True(Data.UnlockEquips[1]);
        }
    }

    [Fact]
    public void RecipeShopTeachesARecipeForItsDishPrice()
    {
        using (var s = Market(1000, 0))
        {
            s.Type("tap Recipes Tab");
            // The first unlocked row with a real recipe id is taken, and its recipe must not be
            // known yet.
            RecipeShopItem row = Row<RecipeShopItem>(r => r.RecipeId >= 0 && !r.LockPanel.activeSelf);
            Assert.False(s.Player.Inventory.RecipeUnlock[row.RecipeId]);
            int price = int.Parse(row.Price.text);
            row.Buy();
            Assert.True(s.Player.Inventory.RecipeUnlock[row.RecipeId]);
            Assert.Equal(1000 - price, (int)Data.Money);
            Assert.True(row.LearnedIcon.activeSelf);

            // On the next visit the tab shows it learned, with no Buy.
            int id = row.RecipeId;
            s.Type("call SceneController.MoveToMarket");
            s.Type("tap Recipes Tab");
            Assert.False(Row<RecipeShopItem>(r => r.RecipeId == id).ButtonObject.activeSelf);
        }
    }

    [Fact]
    public void CartographerSellsAMapThenRaisesItsLevelInTheHuntersSave()
    {
        using (var s = Market(1000, 0))
        {
            s.Type("tap Maps Tab");
            MapShopItem row = Row<MapShopItem>(r => r.MapId == 0);
            // The first buy costs 100 and the second 150, hence 1000 - 100 - 150.
            row.ClickBuy();
            row.ClickBuy();
            var hunter = new Hunter();
            // A fresh Hunter reads the map level back from storage and gets 2. The row's own level
            // text shows "1".
            hunter.Init();
            Assert.Equal(2, hunter.GetMapLevel(0));
            Assert.Equal(1000 - 100 - 150, (int)Data.Money);
            Assert.Equal("1", row.LevelText.text);
            Assert.Equal("53%  ->  56%", row.Chance.text);
        }
    }

    [Fact]
    public void TailorSellsACostumeForDiamondsAndItIsWornFromItsRow()
    {
        using (var s = Market(0, 100))
        {
            s.Type("tap Tailor Tab");
            CostumeShopItemViewer row = Row<CostumeShopItemViewer>(r => r.Id == 3);
            // ClickBuy only opens the confirm panel. ConfirmViewer.Buy completes the sale and
            // closes it.
            row.ClickBuy();
            MarketUIController.Instance.ConfirmViewer.Buy();
            Assert.True(s.Player.Tailor.HasTailor(3));
            Assert.Equal(100 - 60, (int)Data.PremiumMoney);
            Assert.False(MarketUIController.Instance.ConfirmPanel.activeSelf);

            // Invoking onClick skips the tap path and runs the button's listeners directly.
            row.ChangeCostumButton.onClick.Invoke();
            Assert.Equal(3, (int)s.Player.Tailor.EquippedArmor);
        }
    }

    [Fact]
    public void TailorSellsAFairySkinForDiamondsAndItIsWornFromItsRow()
    {
        using (var s = Market(0, 100))
        {
            s.Type("tap Tailor Tab");
            s.Type("tap Fairy Skins Tab");
            FairyShopItemViewer row = Row<FairyShopItemViewer>(r => r.Id == 1);
            int price = int.Parse(row.Price.text);
            row.ClickBuy();
            MarketUIController.Instance.ConfirmViewer.Buy();
            Assert.True(s.Player.Skin.HasSkin(1));
            Assert.Equal(100 - price, (int)Data.PremiumMoney);

            row.ChangeFairySkinButton.onClick.Invoke();
            Assert.Equal(1, (int)s.Player.Skin.EquippedSkin);
        }
    }

    [Fact]
    public void BlackMarketSellsElixirsAndCoinsForDiamonds()
    {
        // 210 diamonds cover exactly one elixir (10) and then the second coin pack (200).
        using (var s = Market(0, 210))
        {
            s.Type("tap Black Market Tab");
            MarketUIController ui = MarketUIController.Instance;
            int elixir = s.Player.PlayerEnergy.Elixir;

            ui.ElixirViewer.Items[0].ClickBuy();
            Assert.True(ui.ConfirmPanel.activeSelf);
            ui.ConfirmViewer.Buy();
            Assert.Equal(elixir + 1, (int)s.Player.PlayerEnergy.Elixir);
            Assert.Equal(200, (int)Data.PremiumMoney);

            // The second pack gives 15000 * 4.2 coins, to the coin.
            ui.CoinViewer.Items[1].ClickBuy();
            ui.ConfirmViewer.Buy();
            Assert.Equal(63000, (int)Data.Money);
            Assert.Equal(0, (int)Data.PremiumMoney);
            // With 0 diamonds left, that pack's Buy button is disabled.
            Assert.False(ui.CoinViewer.Items[1].BuyButton.interactable);
        }
    }

    [Fact]
    public void ALevelUpInTheTavernBadgesTheMarketAndItsBlacksmithAndOpeningTheTabClearsIt()
    {
        using (var s = Tavern.Settled())
        {
            s.Start();
            var market = Object.FindObjectOfType<MarketNotifViewer>();
            Assert.False(market.Notif.activeSelf);

            // Level 2 opens the pike, the next weapon after the owned sword.
            Data.AddExp(100);
            Assert.True(market.Notif.activeSelf);
            s.Type("call SceneController.MoveToMarket");
            var badges = Object.FindObjectOfType<MarketShopsNotifViewer>();
            Assert.True(badges.BSNotif.activeSelf);
            s.Type("tap Blacksmith Tab");
            Assert.False(badges.BSNotif.activeSelf);
            // The stored blacksmith badge state no longer holds a true HasNewEquip, so the badge
            // stays cleared on the next load.
            Assert.DoesNotContain("\"HasNewEquip\":true", (string)LocalStorageRepository.GetString("mr_bs_shop_notif"));
        }
    }

    [Fact]
    public void AShortcutFlagOpensItsTabOnce()
    {
        using (var s = Market(0, 0))
        {
            Assert.True(MarketUIController.Instance.Tabs[MarketUIController.GROCERY].activeSelf);
            // The flag is set while in the market and read by the reload that follows.
            LocalStorageRepository.SetInt("mr_sc_map", 1);
            s.Type("call SceneController.MoveToMarket");
            Assert.True(MarketUIController.Instance.Tabs[MarketUIController.MAP].activeSelf);
            Assert.False(MarketUIController.Instance.Tabs[MarketUIController.GROCERY].activeSelf);
            // Opening the tab resets the flag to 0, so later visits open the grocery tab again.
            Assert.Equal(0, (int)LocalStorageRepository.GetInt("mr_sc_map"));
        }
    }
}
