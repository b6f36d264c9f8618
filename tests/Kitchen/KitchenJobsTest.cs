/*
 * Plays the kitchen through a BootSession: it types tap, call and wait commands, then checks the
 * kitchen controllers, the inventory, player data and local-storage keys. Start skips the comic,
 * optionally marks the listed tutorials as seen, then boots. ToKitchen moves to the kitchen and
 * waits for it to load, and Enter chains the two. Kitchen and UI read their singletons on every
 * use. The last two tests pause, run and quit the engine and read the pending and delivered
 * LocalNotifications that this produces.
 */
using System;
using System.Linq;
using Notifications;
using UnityEngine;
using Xunit;

// The kitchen jobs (22-32, 74), each from the tap or button that starts it.
public class KitchenJobsTest
{
    /// <summary>
    /// Each key is set to 1 in PlayerPrefs before the boot. The walkthrough test skips this, so
    /// there every key starts unset.
    /// </summary>
    static readonly string[] TutorialsSeen =
    {
        "mr_first_cook_tutorial", "mr_cook_tutorial", "mr_order_tutorial", "mr_first_order_tutorial",
        "mr_boil_tutorial", "mr_grill_tutorial", "mr_process_tutorial", "mr_other_tutorial"
    };

    /// <summary>
    /// These read Instance on every access rather than caching it, so after a scene move back to
    /// the kitchen they point at the newly loaded controllers.
    /// </summary>
    static KitchenController Kitchen { get { return KitchenController.Instance; } }
    static KitchenUIController UI { get { return KitchenUIController.Instance; } }

    // The game started to the tavern, the kitchen tutorials seen unless told otherwise.
    static BootSession Start(bool tutorialsSeen = true)
    {
        var s = new BootSession().SkipComic();
        // The keys are written before s.Start(), so they are already stored when the boot begins.
        if (tutorialsSeen)
            foreach (string key in TutorialsSeen) PlayerPrefs.SetInt(key, 1);
        s.Start();
        return s;
    }

    static void ToKitchen(BootSession s)
    {
        s.Type("call SceneController.MoveToKitchen");
        // RunUntil gives up after 5 s and the assert then fails. The order controller is awaited
        // too, because the side-order tests read OrderController.Instance.MyRestaurant straight
        // after entering.
        Assert.True(Engine.RunUntil(() => Kitchen != null && Kitchen.IsLoaded && OrderController.Instance.IsLoaded, 5f));
    }

    static BootSession Enter()
    {
        var s = Start();
        ToKitchen(s);
        return s;
    }

    [Fact]
    public void Job22_CooksARecipeOnAStoveOfItsTypeAndRefusesOneShortOfIngredients()
    {
        using (var s = Enter())
        {
            // Two units of ingredient 0 are enough for the boil recipe that the first stove
            // offers.
            var inventory = s.Player.Inventory;
            inventory.AddIngredient(0, 2);
            inventory.AddRecipe(5); // Veggie Skewer, a cook recipe: a carrot and two onions, none held

            // Tapping a free boil stove opens the recipe panel titled "Boil".
            s.Type("tap Boil Stove 0");
            Assert.True(UI.PlayerRecipePanel.activeSelf);
            Assert.Equal("Boil", UI.PlayerRecipeViewer.TitleText.text);
            // Cooking takes both units (0 left), puts recipe id 0 on the stove and marks it busy.
            s.Type("tap Cook");
            Stove stove = Kitchen.MyKitchen.BoilStoves[0];
            Assert.False(stove.IsAvailable);
            Assert.Equal(0, (int)stove.RecipeId);
            Assert.Equal(0, inventory.GetIngredientQty(0));
            Assert.Matches("^00:00:0[45]$", Kitchen.BoilStoves[0].TimerViewer.TimerText.text); // the device clock runs on meanwhile
            // While a stove is busy, the mr_is_cooking flag in local storage reads 1.
            Assert.Equal(1, (int)LocalStorageRepository.GetInt("mr_is_cooking"));

            // The held recipe lacks its ingredients, so its item offers ForceCookButton, and
            // choosing it leaves cook stove 0 free.
            s.Type("tap Cook Tab");
            s.Type("tap Cook Stove 0");
            Assert.True(UI.PlayerRecipeViewer.RecipeItems[0].ForceCookButton.activeSelf);
            s.Type("call RecipeItemViewer.ChooseRecipe");
            Assert.True(Kitchen.MyKitchen.CookStoves[0].IsAvailable);
        }
    }

    [Fact]
    public void Job23_CollectsTheDishOnceItsCookingTimeHasPassed()
    {
        using (var s = Enter())
        {
            s.Player.Inventory.AddIngredient(0, 2);
            s.Type("tap Boil Stove 0");
            s.Type("tap Cook");
            // A second tap on a busy stove, before its time has passed, leaves it busy.
            s.Type("tap Boil Stove 0");
            Stove stove = Kitchen.MyKitchen.BoilStoves[0];
            Assert.False(stove.IsAvailable);

            // Five seconds later on the device clock, the Jelly Soup's cooking time.
            stove.StartTime -= 5;
            // The timer viewer keeps its own copy of the start time, so it is told of the shifted
            // value too. Within half a second it runs out and is removed, which the Null check
            // shows.
            Kitchen.BoilStoves[0].TimerViewer.UpdateStartTime(stove.StartTime);
            s.Type("wait 0.5");
            Assert.Null(Kitchen.BoilStoves[0].TimerViewer);

            // Once the time is up, a tap collects: the stove frees, dish 10 goes from 0 to 1, the
            // cooked sprite is cleared and mr_is_cooking returns to 0.
            s.Type("tap Boil Stove 0");
            Assert.True(stove.IsAvailable);
            Assert.Equal(1, s.Player.Inventory.GetIngredientQty(10));
            Assert.Null(Kitchen.BoilStoves[0].CookedFood.sprite);
            Assert.Equal(0, (int)LocalStorageRepository.GetInt("mr_is_cooking"));

            // The dish is collected once.
            s.Type("call KitchenController.MyKitchen.GetFood 0 0");
            Assert.Equal(1, s.Player.Inventory.GetIngredientQty(10));
        }
    }

    [Fact]
    public void Job24_FinishesCookingAtOnceForDiamondsOrOpensTheDiamondShop()
    {
        using (var s = Enter())
        {
            var data = s.Player.PlayerData;
            // Four units cover two cooks, one per test branch.
            s.Player.Inventory.AddIngredient(0, 4);
            s.Type("tap Boil Stove 0");
            s.Type("tap Cook");
            int diamonds = data.PremiumMoney;

            // Finishing this cook early is quoted at "2" diamonds.
            s.Type("tap Finish");
            Assert.Equal("2", UI.FinishCookViewer.NeededDiamondText.text);
            // Paying takes exactly the quoted 2, closes the panel and makes the dish collectable
            // at once.
            s.Type("tap Finish Cook/Finish");
            Assert.Equal(diamonds - 2, (int)data.PremiumMoney);
            Assert.False(UI.FinishCookPanel.activeSelf);
            s.Type("tap Boil Stove 0");
            Assert.Equal(1, s.Player.Inventory.GetIngredientQty(10));

            // Adding minus the current balance brings diamonds to 0.
            data.AddPremiumMoney(-data.PremiumMoney);
            s.Type("tap Boil Stove 1");
            s.Type("tap Cook");
            s.Type("tap Finish");
            // With no diamonds, Finish opens the diamond shop instead. Stove 1 stays busy and
            // keeps its timer.
            s.Type("tap Finish Cook/Finish");
            Assert.True(DiamondShop.Instance.IsUIOpened);
            Assert.False(Kitchen.MyKitchen.BoilStoves[1].IsAvailable);
            Assert.NotNull(Kitchen.BoilStoves[1].TimerViewer);
        }
    }

    [Fact]
    public void Job25_FinishesCookingAfterARewardedVideo()
    {
        using (var s = Enter())
        {
            s.Player.Inventory.AddIngredient(0, 2);
            s.Type("tap Boil Stove 0");
            s.Type("tap Cook");

            // Right after the ad call the stove is still busy. The dish is ready only after the 6
            // s wait, when the timer viewer is gone.
            s.Type("call TimerViewer.ClickAds");
            Assert.False(Kitchen.MyKitchen.BoilStoves[0].IsAvailable);
            s.Type("wait 6");
            Assert.Null(Kitchen.BoilStoves[0].TimerViewer);
            s.Type("tap Boil Stove 0");
            Assert.Equal(1, s.Player.Inventory.GetIngredientQty(10));
        }
    }

    [Fact]
    public void Job26_ForceCooksPayingDiamondsForTheMissingIngredients()
    {
        using (var s = Enter())
        {
            var data = s.Player.PlayerData;
            s.Player.Inventory.AddIngredient(0, 1); // the Jelly Soup needs two
            int diamonds = data.PremiumMoney;

            s.Type("tap Boil Stove 0");
            // One unit is held and two are needed, so the force-cook quote is for the single
            // missing unit.
            s.Type("tap Force Cook");
            Assert.Equal("2", UI.ForceCookViewer.NeededDiamondText.text); // one meat at 2
            // Force cooking uses up the one held unit, charges the quoted 2 diamonds and closes
            // every kitchen panel.
            s.Type("tap Force Cook/Cook");
            Assert.False(Kitchen.MyKitchen.BoilStoves[0].IsAvailable);
            Assert.Equal(0, s.Player.Inventory.GetIngredientQty(0));
            Assert.Equal(diamonds - 2, (int)data.PremiumMoney);
            Assert.False(UI.IsUIOpened);
        }
    }

    [Fact]
    public void Job27_HintJumpsToTheDishRecipeOnAFreeStoveOrOffersAnotherStove()
    {
        using (var s = Enter())
        {
            var inventory = s.Player.Inventory;
            inventory.AddIngredient(10, 1); // a Jelly Soup made before
            inventory.AddIngredient(0, 8);
            inventory.AddRecipe(7); // Slime Pudding, an "other" recipe made from a Jelly Soup

            s.Type("tap Other Tab");
            s.Type("tap Other Stove 0");
            // The hint for recipe 7 lists Jelly Soup as its first ingredient, marked learned.
            s.Type("tap Hint");
            Assert.Equal("Jelly Soup", UI.HintViewer.Hints[0].ItemName.text);
            Assert.True(UI.HintViewer.Hints[0].LearnedIcon.activeSelf);
            // Go switches the stove type to boil and opens that stove's recipe panel with the hint
            // closed, so Cook starts the soup on boil stove 0.
            s.Type("tap Hint 0/Go");
            Assert.True(Kitchen.StovesTypeController.BoilStoves.activeSelf);
            Assert.True(UI.PlayerRecipePanel.activeSelf);
            Assert.False(UI.HintPanel.activeSelf);
            s.Type("tap Cook");
            Assert.False(Kitchen.MyKitchen.BoilStoves[0].IsAvailable);

            // Boil stoves 1 and 2 are filled too, using 6 of the 8 units in all.
            for (int i = 1; i < 3; i++)
            {
                s.Type("tap Boil Stove " + i);
                s.Type("tap Cook");
            }
            s.Type("tap Other Tab");
            s.Type("tap Other Stove 0");
            s.Type("tap Hint");
            // With every shown boil stove busy, Go opens StoveFullPanel and offers another stove
            // for "20" diamonds. GetStoveType then reports 0.
            s.Type("tap Hint 0/Go");
            Assert.True(UI.StoveFullPanel.activeSelf);
            Assert.True(UI.BuyNoStovesViewer.Description.activeSelf);
            Assert.Equal("20", UI.BuyNoStovesViewer.DiamondQuantity.text);
            Assert.Equal(0, Kitchen.GetStoveType());
        }
    }

    [Fact]
    public void Job28_ServesASideOrderForCoinsAndExpAndANewCustomerComes()
    {
        using (var s = Enter())
        {
            var restaurant = OrderController.Instance.MyRestaurant;
            // The card's order comes from the game's side-order table, indexed by the restaurant's
            // first side-order id, and exactly its ingredients are added.
            Order order = GameDataInitiator.Instance.OrderList.SideOrders[restaurant.SideOrderId[0]];
            for (int i = 0; i < order.IngredientIds.Length; i++)
                s.Player.Inventory.AddIngredient(order.IngredientIds[i], order.IngredientQty[i]);
            var data = s.Player.PlayerData;
            int money = data.Money, exp = data.Exp;

            s.Type("tap Orders");
            // Completing the order pays its Price in coins and its Exp, and consumes the first
            // ingredient down to 0.
            s.Type("tap Side Order 0/Card/Order/Complete");
            Assert.Equal(money + order.Price, (int)data.Money);
            Assert.Equal(exp + order.Exp, (int)data.Exp);
            Assert.Equal(0, s.Player.Inventory.GetIngredientQty(order.IngredientIds[0]));

            // The card is taken before the wait. SideOrderId[0] and SideCustomerId[0] are read
            // after it, so the asserts compare the card with the replacement order and its
            // customer.
            var card = UI.OrdersViewer.SideOrders[0];
            s.Type("wait 4");
            Assert.Equal((int)restaurant.SideOrderId[0], card.OrderId);
            Assert.Equal("Customer " + restaurant.SideCustomerId[0] + "(Clone)", card.Customer.name);
            Assert.True(card.HintButton.activeSelf);
        }
    }

    [Fact]
    public void Job29_BuysAnotherStoveOfTheShownType()
    {
        using (var s = Enter())
        {
            var data = s.Player.PlayerData;
            // The 20 diamonds cover the first extra stove's price.
            data.AddPremiumMoney(20);
            int diamonds = data.PremiumMoney;
            s.Type("tap Cook Tab");
            s.Type("tap Add Stove");
            Assert.Equal("20", UI.BuyStoveViewer.DiamondQuantity.text);
            s.Type("tap Buy Stove/Buy");
            // The purchase raises CookQuantity to 4, so cook stove index 3 shows and index 4 stays
            // hidden.
            Assert.Equal(4, (int)Kitchen.MyKitchen.CookQuantity);
            Assert.True(Kitchen.CookStoves[3].gameObject.activeSelf);
            Assert.False(Kitchen.CookStoves[4].gameObject.activeSelf);
            Assert.Equal(diamonds - 20, (int)data.PremiumMoney);
            // The next cook stove is quoted at "40", double the first.
            Assert.Equal("40", UI.BuyStoveViewer.DiamondQuantity.text);
        }
    }

    [Fact]
    public void Job30_ExpandsTheInventoryByTwelveSlots()
    {
        using (var s = Enter())
        {
            var data = s.Player.PlayerData;
            data.AddPremiumMoney(100);
            int diamonds = data.PremiumMoney;
            s.Type("tap Inventory");
            Assert.Equal("0 / 120", UI.InventoryViewer.SlotText.text);
            s.Type("tap Expand");
            Assert.Equal("100", UI.BuyInventoryViewer.DiamondQuantity.text);
            s.Type("tap Buy Slots/Buy");
            // 120 + 12 = 132 slots, and the slot text follows the new total.
            Assert.Equal(132, (int)s.Player.Inventory.IngredientSlot);
            Assert.Equal("0 / 132", UI.InventoryViewer.SlotText.text);
            Assert.Equal(diamonds - 100, (int)data.PremiumMoney);
        }
    }

    [Fact]
    public void Job31_RefundsTheOldInventorySlotsOnce()
    {
        // Start is used instead of Enter so that the old slot count is stored before the kitchen
        // loads.
        using (var s = Start())
        {
            // 60 slots bought under the old scheme, the order tutorial done.
            var inventory = s.Player.Inventory;
            inventory.IngredientSlot = 60;
            // Save and then LoadInventory put 60 in storage and back into the inventory, so the
            // kitchen reads the old scheme's value.
            inventory.Save();
            inventory.LoadInventory();
            int diamonds = s.Player.PlayerData.PremiumMoney;

            ToKitchen(s);
            Assert.True(UI.RefundViewer.Panel.activeSelf);
            Assert.Equal("x 70", UI.RefundViewer.DescriptionText.text);
            // OK grants the shown 70 diamonds and sets mr_has_refunded to 1.
            s.Type("tap Refund/Panel/OK");
            Assert.Equal(diamonds + 70, (int)s.Player.PlayerData.PremiumMoney);
            Assert.Equal(1, (int)LocalStorageRepository.GetInt("mr_has_refunded"));

            s.Type("call SceneController.MoveToTavern");
            // On re-entry the refund panel stays closed because the flag is set.
            ToKitchen(s);
            Assert.False(UI.RefundViewer.Panel.activeSelf);
        }
    }

    [Fact]
    public void Job32_BrowsesTheBookWithItsNewItemBadges()
    {
        using (var s = Enter())
        {
            s.Player.Inventory.AddRecipe(4); // Carrot Soup
            // A newly added recipe lights both the main book badge and the recipe badge.
            Assert.True(UI.BookNotif.MainNotif.activeSelf && UI.BookNotif.RecipeNotif.activeSelf);

            s.Type("tap Book");
            var recipes = UI.RecipeBookViewer.BookItems;
            Assert.Equal("Carrot Soup", recipes[4].ItemName.text);
            // Recipe 4 shows as new and unlocked, recipe 1 is locked, and entry 12 is hidden
            // altogether.
            Assert.True(recipes[4].NewIcon.activeSelf && !recipes[4].Lock.activeSelf);
            Assert.True(recipes[1].Lock.activeSelf);
            Assert.False(recipes[12].gameObject.activeSelf);
            // Opening the book clears the recipe badge.
            Assert.False(UI.BookNotif.RecipeNotif.activeSelf);
            recipes[4].ClickDictionaryItem();
            Assert.Equal("Carrot Soup", UI.ItemDescriptionViewer.ItemName.text);
            Assert.Equal("A plain carrot soup.", UI.ItemDescriptionViewer.ItemDescription.text);
            s.Type("tap Item Description/Close");

            s.Type("tap Monsters");
            Assert.Equal("Slime", UI.MonsterBookViewer.BookItems[0].ItemName.text);
            // None of the first four monsters is unlocked at this point.
            Assert.True(UI.MonsterBookViewer.BookItems.Take(4).All(item => item.Lock.activeSelf));

            s.Type("tap Ingredients");
            var ingredients = UI.IngredientBookViewer.BookItems;
            Assert.True(ingredients[4].Lock.activeSelf);
            s.Player.Inventory.AddIngredient(4, 1);
            // The tab is tapped again so the item list picks up the newly added ingredient.
            s.Type("tap Ingredients");
            Assert.True(ingredients[4].NewIcon.activeSelf);
            ingredients[4].ClickDictionaryItem();
            Assert.Equal("A crunchy carrot.", UI.ItemDescriptionViewer.ItemDescription.text);
            s.Type("tap Item Description/Close");
            s.Type("tap Recipes");
            // Recipe 4's new mark is cleared by having opened its description earlier.
            Assert.False(recipes[4].NewIcon.activeSelf);
        }
    }

    [Fact]
    public void Job74_FirstCookWalkthroughCooksCollectsAndServesTheFirstOrder()
    {
        using (var s = Start(tutorialsSeen: false))
        {
            // The tavern's first story has brought the first main order; the first hunt, two slime jellies.
            var restaurant = new Restaurant();
            // The restaurant is set up and given its main order before the kitchen loads, so the
            // walkthrough has an order to serve.
            restaurant.Init();
            restaurant.TriggerMainOrder();
            s.Player.Inventory.AddIngredient(0, 2);

            ToKitchen(s);
            s.Type("wait 0.5");
            // During the walkthrough only boil stove 0 is shown. Stove 1 stays hidden.
            Assert.False(Kitchen.BoilStoves[1].gameObject.activeSelf);
            s.Type("tap Introduction/OK");
            // Each wait lets the next tutorial overlay appear before its OK is tapped.
            s.Type("wait 0.5");
            s.Type("tap Boil Tutorial(Clone)/Fairy/OK");
            s.Type("tap Choose Stove/OK");
            s.Type("tap Choose Recipe/OK");
            Assert.False(Kitchen.MyKitchen.BoilStoves[0].IsAvailable);
            s.Type("wait 0.5");
            s.Type("tap Cook Tutorial(Clone)/Cook/OK"); // the first dish is done at once
            s.Type("wait 0.5");
            s.Type("tap Choose Finished Food/OK");
            s.Type("tap Boil Stove 0");
            Assert.Equal(1, s.Player.Inventory.GetIngredientQty(10));
            // Once its dish is collected, boil stove 0 is hidden again.
            Assert.False(Kitchen.BoilStoves[0].gameObject.activeSelf);
            s.Type("tap Choose Order/OK");
            s.Type("wait 0.5");
            s.Type("tap Order Tutorial(Clone)/Fairy/OK");
            s.Type("tap Serve/OK");
            // Serving the main order sets IsMainEnd on the restaurant.
            Assert.True(OrderController.Instance.MyRestaurant.IsMainEnd);

            // This set includes mr_kitchen_tutorial, which Start never writes, so the walkthrough
            // itself must have set it.
            foreach (string key in new[] { "mr_first_cook_tutorial", "mr_cook_tutorial", "mr_order_tutorial", "mr_first_order_tutorial", "mr_boil_tutorial", "mr_kitchen_tutorial" })
                Assert.Equal(1, (int)LocalStorageRepository.GetInt(key));
            s.Type("tap Orders/Close");
            // Closing the orders panel shows boil stove 2.
            Assert.True(Kitchen.BoilStoves[2].gameObject.activeSelf);
        }
    }

    [Fact]
    public void Job64_PausingSchedulesTheEnergyCookingAndDailyNotificationsFromTheGameState()
    {
        using (var s = Start())
        {
            s.Type("call PlayerEnergyViewer.Decrease");
            // Two energy points are spent before entering the kitchen, so refilling energy has a
            // nonzero delay.
            s.Type("call PlayerEnergyViewer.Decrease");
            ToKitchen(s);
            s.Player.Inventory.AddIngredient(0, 2);
            s.Type("tap Boil Stove 0");
            s.Type("tap Cook");

            // Pausing schedules the reminders. Each delay is FireTime minus the current unscaled
            // time.
            Engine.Pause(true);
            var delays = LocalNotifications.Pending.ToDictionary(n => n.Title, n => n.FireTime - Time.unscaledTime);
            Assert.Equal(new[] { "Energy full", "Dishes ready", "The tavern misses you" }, delays.Keys);
            Assert.InRange(delays["Energy full"], 590f, 600f); // two points at 300 s each
            Assert.InRange(delays["Dishes ready"], 3f, 5f); // the Jelly Soup's 5 s
            // One day in seconds, to within a second either way.
            Assert.InRange(delays["The tavern misses you"], 86399f, 86401f);
            // After 5 s only the dish reminder has fired. The energy and daily ones are still
            // pending.
            Engine.Run(5f);
            Assert.Equal(new[] { "Dishes ready" }, LocalNotifications.Delivered.Select(n => n.Title));

            // back in the game, the reminders of that pause are taken back
            Engine.Pause(false);
            // After resuming, 600 s would pass the energy reminder's delay, yet nothing more is
            // delivered, so resuming took the pending ones back.
            Engine.Run(600f);
            Assert.Equal(new[] { "Dishes ready" }, LocalNotifications.Delivered.Select(n => n.Title));
        }
    }

    [Fact]
    public void QuittingAtFullEnergyWithTheDishDoneButNotCollectedPostsOnlyTheDailyReminder()
    {
        using (var s = Enter())
        {
            s.Player.Inventory.AddIngredient(0, 2);
            s.Type("tap Boil Stove 0");
            s.Type("tap Cook");
            s.Type("tap Finish");
            // Energy is full and the dish is finished but not collected, so only the daily
            // reminder should be left.
            s.Type("tap Finish Cook/Finish");

            Engine.Quit();
            Assert.Equal(new[] { "The tavern misses you" }, LocalNotifications.Pending.Select(n => n.Title));
        }
    }
}
