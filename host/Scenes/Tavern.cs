/*
 * Registers the tavern's loadable prefabs and builds the tavern scene from a Canvas root, which
 * holds the HUD and panels, and a "Tavern" root, which holds the world objects. Build sets up the
 * HUD viewers, the level-up panels and the inventory pop-up first. It then calls the section
 * builders in an order they depend on: Gnome, Hunter and PopUps aim their icon movers at the
 * inventory pop-up, Tutorials finds the energy notice that Hud adds, and PopUps queues the offer
 * panel that Hud builds. The sections link components by setting each other's fields, and most
 * panels start inactive. The helpers at the end build the pieces the sections repeat.
 */
using Renvetra.Localize;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The tavern, the main scene: the story customer, the player, the fairy and her gifts, the gnome,
    /// the advert board, the hunter, the HUD and every tavern panel, and the prefabs it loads. A tap
    /// on a character or a scene object (a 2D collider in the game) is its "Tap" button here, e.g.
    /// "tap Fairy/Tap".
    /// </summary>
    public static class TavernScene
    {
        public static void DefinePrefabs()
        {
            // Eight customer prefabs, keyed "Customers/Tavern/Customer 0" to
            // "Customers/Tavern/Customer 7".
            for (int id = 0; id < 8; id++)
            {
                // The copy is needed because a for loop's variable is one variable for all
                // iterations; a lambda capturing id directly and run after the loop would read 8
                // for every customer.
                int customer = id;
                Resources.Define("Customers/Tavern/Customer " + id, () => Customer(customer));
            }
            Resources.Define("Tavern/Map", MapItem);
            // The key builds a root holding a MonsterBookRepo of seven Costume sprites, through
            // the second Icons overload.
            Resources.Define("Tavern/CostumeIcon", () => Icons("CostumeIcon", "Costume", 7));
            Resources.Define("Tavern/Wardrobe Item", WardrobeRow);
            Resources.Define("Tutorial/First Weapon", FirstWeapon);
            Resources.Define("Tutorial/Kitchen Tutorial", KitchenTutorialPrefab);
            // Each row pairs a tutorial's name with its text: row 0 gives the key "Tutorial/Fairy
            // Tutorial", with a prefab root named "Fairy Tutorial" showing that text.
            string[,] tutorials =
            {
                { "Fairy", "Tap me and I fetch ingredients! Tap the gifts I bring to keep them." },
                { "Ads", "Watch an advert at the board for a reward." },
                { "Gnome", "The gnome has a gift for you once a day." },
                { "Elixir", "An elixir gives one energy back." },
                { "Hunter", "Give the hunter a map and he brings back meat." }
            };
            for (int i = 0; i < tutorials.GetLength(0); i++)
            {
                // name and text are declared inside the loop body, so each lambda captures its own
                // pair; declared outside the loop, all five lambdas would share the last row's
                // values.
                string name = tutorials[i, 0] + " Tutorial", text = tutorials[i, 1];
                // All five are built by FairyTutorialPrefab, which is why Tutorials gives the five
                // fields one component type.
                Resources.Define("Tutorial/" + name, () => FairyTutorialPrefab(name, text));
            }
        }

        public static void Build()
        {
            // Canvas and, further down, "Tavern" are made without a parent; every UI object goes
            // under Canvas and the characters go under "Tavern".
            GameObject canvas = Object("Canvas");
            GameObject hud = Object("HUD", canvas);

            // The energy viewer sits on the HUD object itself, with its two texts as children.
            PlayerEnergyViewer energy = hud.AddComponent<PlayerEnergyViewer>();
            energy.EnergyText = Text("Energy", hud);
            energy.Timer = Text("Energy Timer", hud);

            LevelUpViewer levelUp = Add<LevelUpViewer>("Level Up", canvas);
            // The three bonus panels start hidden under one LevelUpViewer, and each panel's OK
            // button names a different method of that viewer.
            levelUp.LevelUpPanel = Object("Level Up Panel", levelUp.gameObject, false);
            Text("Title", levelUp.LevelUpPanel, "Level up!");
            levelUp.LevelText = Text("Level", levelUp.LevelUpPanel);
            Button("OK", levelUp.LevelUpPanel, levelUp, "ShowLevelUp", "OK");

            levelUp.RecipeReceivedPanel = Object("Recipe Panel", levelUp.gameObject, false);
            Text("Title", levelUp.RecipeReceivedPanel, "New recipe!");
            levelUp.RecipeName = Add<LocalizeLabel>("Recipe Name", levelUp.RecipeReceivedPanel);
            levelUp.RecipeIcon = Add<Image>("Recipe Icon", levelUp.RecipeReceivedPanel);
            Button("OK", levelUp.RecipeReceivedPanel, levelUp, "ShowRecipeBonus", "OK");

            levelUp.DiamondReceivedPanel = Object("Diamond Panel", levelUp.gameObject, false);
            Text("Title", levelUp.DiamondReceivedPanel, "Diamonds!");
            levelUp.DiamondText = Text("Amount", levelUp.DiamondReceivedPanel);
            Button("OK", levelUp.DiamondReceivedPanel, levelUp, "ShowDiamondBonus", "OK");

            TavernUIController ui = Add<TavernUIController>("Tavern UI", canvas);
            PlayerUIController playerUI = Add<PlayerUIController>("Player UI", canvas);
            GeneralUIController general = Add<GeneralUIController>("General UI", canvas);
            general.FullInventoryWarning = Object("Full Inventory", general.gameObject, false);
            Text("Message", general.FullInventoryWarning, "Your inventory is full.");
            // This OK button is wired by hand so that ShowFullInventoryWarning receives the
            // argument false.
            Button ok = Add<Button>("OK", general.FullInventoryWarning);
            ok.onClick.AddPersistentListener(general, "ShowFullInventoryWarning", false);

            // The inventory pop-up is built before the sections because Gnome, Hunter and PopUps
            // give its InventoryPopUp object to their icon movers as the target.
            ui.InventoryPopUpController = Add<InventoryPopUpController>("Inventory Pop Up", canvas);
            ui.InventoryPopUpController.InventoryPopUp = Object("Pop Up", ui.InventoryPopUpController.gameObject, false);
            ui.InventoryPopUpController.ItemIcon = Add<Image>("Icon", ui.InventoryPopUpController.InventoryPopUp);
            ui.InventoryPopUpController.QuantityText = Text("Quantity", ui.InventoryPopUpController.InventoryPopUp);

            GameObject world = Object("Tavern");
            // The order matters: Hud must run before Tutorials, which looks up the
            // EnergyNotifController Hud adds, and before PopUps, which queues playerUI.OfferPanel
            // that Hud creates.
            Story(world, canvas, ui);
            Fairy(world, canvas);
            Gnome(world, canvas, ui);
            Ads(world, canvas, ui);
            Hunter(world, canvas, ui);
            Hud(hud, canvas, ui, playerUI);
            Tutorials(canvas, ui, hud);
            PopUps(canvas, ui, playerUI);
        }

        static void Story(GameObject world, GameObject canvas, TavernUIController ui)
        {
            // The order controller sits on the world root itself.
            OrderController order = world.AddComponent<OrderController>();
            Add<TextAnimator>("Text Animator", world).TextSpeed = 0.02f;

            // The player keeps its mover and animator on its own object; Animator also adds the
            // SkeletonAnimation it is given.
            PlayerController player = Add<PlayerController>("Player", world);
            player.PlayerMover = player.gameObject.AddComponent<CharacterMover>();
            player.PlayerAnimator = Animator(player.gameObject);

            GameObject panel = Object("Story", canvas);
            MainOrderEventController story = panel.AddComponent<MainOrderEventController>();
            // The story panel lies under the canvas while its customer spot lies in the world,
            // under the "Tavern" root.
            story.Parent = Object("Customer Spot", world);
            story.PlayerController = player;
            story.MainBubble = Object("Main Bubble", panel, false);
            story.NameText = Text("Name", story.MainBubble);
            story.MainText = Text("Text", story.MainBubble);
            story.NPCBubble = Object("Customer Bubble", panel, false);
            story.NPCText = Text("Text", story.NPCBubble);
            story.StandByBubble = Object("Stand By Bubble", panel, false);
            story.StandByViewer = story.StandByBubble.AddComponent<StandByBubbleViewer>();
            story.StandByViewer.Icon = Add<Image>("Dish", story.StandByBubble);
            story.UpperBlock = Object("Upper Bar", panel);
            // The two bars sit 160 units above and below the panel's centre.
            story.UpperBlock.transform.localPosition = new Vector3(0, 160);
            story.BottomBlock = Object("Bottom Bar", panel);
            story.BottomBlock.transform.localPosition = new Vector3(0, -160);
            // Next and Skip are built active by Button and then hidden; only their objects are
            // kept on the controller.
            story.NextButton = Button("Next", panel, story, "NextChat", "Next").gameObject;
            story.NextButton.SetActive(false);
            story.SkipButton = Button("Skip", panel, story, "SkipText", "Skip").gameObject;
            story.SkipButton.SetActive(false);
            story.NextIndicator = new[] { Object("Next Indicator", panel, false) };
            // The way out of the tavern, hidden while a story scene plays.
            story.NaviButton = Object("Navigation", panel);
            // The market button's badge of new items, which a level-up here flags.
            world.AddComponent<MarketNotifController>();
            // The badge component goes on the Market button's own object, with its "New!" label as
            // a hidden child.
            MarketNotifViewer badge = Button("Market", story.NaviButton, SceneController(), "MoveToMarket", "Market").gameObject.AddComponent<MarketNotifViewer>();
            badge.Notif = Object("New", badge.gameObject, false);
            Text("Label", badge.Notif, "New!");
            Button("Events", story.NaviButton, SceneController(), "MoveToEventPage", "Events");
            // The floor selection: one scene, in tutorial mode only while the saved flags say so.
            Button("Dungeon", story.NaviButton, SceneController(), "MoveToTutorialFloorSelection", "Dungeon");

            // The kitchen door and the shortcuts into the kitchen, hidden together while a story scene plays.
            ShortcutManager shortcut = Add<ShortcutManager>("Shortcuts", canvas);
            story.KitchenButton = Object("Kitchen Door", shortcut.gameObject);
            // Kitchen goes to the scene controller, while Inventory and Orders name methods of the
            // ShortcutManager.
            Button("Kitchen", story.KitchenButton, SceneController(), "MoveToKitchen", "Kitchen");
            Button("Inventory", story.KitchenButton, shortcut, "OpenInventory", "Inventory");
            Button("Orders", story.KitchenButton, shortcut, "OpenOrder", "Orders");

            // The recipe gift panel starts hidden, and its OK names DisplayRecipeGift on the
            // tavern UI controller.
            ui.RecipeGiftPanel = Object("Recipe Gift", canvas, false);
            Text("Title", ui.RecipeGiftPanel, "A recipe for you!");
            ui.RecipeGiftViewer = ui.RecipeGiftPanel.AddComponent<RecipeGiftViewer>();
            ui.RecipeGiftViewer.RecipeIcon = Add<Image>("Icon", ui.RecipeGiftPanel);
            ui.RecipeGiftViewer.RecipeName = Add<LocalizeLabel>("Name", ui.RecipeGiftPanel);
            Button("OK", ui.RecipeGiftPanel, ui, "DisplayRecipeGift", "OK");

            // The mission card of the main order (two dishes at most), drawn again each time its button opens it.
            MissionViewer mission = Add<MissionViewer>("Mission", canvas, false);
            // The open button lives under the navigation object, so it hides with it; its
            // listeners are added as RefreshView, RefreshIngredient, then SetActive(true) on the
            // card.
            Button open = Button("Mission", story.NaviButton, mission, "RefreshView", "Mission");
            open.onClick.AddPersistentListener(mission, "RefreshIngredient");
            open.onClick.AddPersistentListener(mission.gameObject, "SetActive", true);
            // Close is a plain button whose only listener deactivates the card again.
            Button close = Add<Button>("Close", mission.gameObject);
            close.onClick.AddPersistentListener(mission.gameObject, "SetActive", false);
            Text("Label", close.gameObject, "Close");
            mission.MonsterIcon = Add<Image>("Monster", mission.gameObject);
            mission.DungeonBG = Add<Image>("Dungeon", mission.gameObject);
            // Four monster icons and four dungeon previews, fetched with Sprites by name.
            mission.MonsterRepo = Icons(mission.gameObject, "Monster", 4);
            mission.DungeonRepo = Add<DungeonPreviewRepo>("Previews", mission.gameObject);
            mission.DungeonRepo.Previews = Sprites("Dungeon", 4);
            mission.DishIcons = new Image[2];
            mission.NeededDishes = new OfferItem[2];
            // Two dish rows, numbered from 1: i = 0 gives "Dish Icon 1" and "Dish 1".
            for (int i = 0; i < 2; i++)
            {
                mission.DishIcons[i] = Add<Image>("Dish Icon " + (i + 1), mission.gameObject);
                mission.NeededDishes[i] = OfferSlot("Dish " + (i + 1), mission.gameObject);
                // The Ready text goes inside the slot's DetailContainer, which OfferSlot creates
                // hidden.
                Text("Text", mission.NeededDishes[i].DetailContainer, "Ready");
            }
        }

        static void Fairy(GameObject world, GameObject canvas)
        {
            FairyController fairy = Add<FairyController>("Fairy Controller", world);
            // The home point is 3 units left of the world root; the body starts on it because both
            // share the "Tavern" parent and so the same local frame.
            fairy.FairyPosition = Object("Fairy Home", world);
            fairy.FairyPosition.transform.localPosition = new Vector3(-3, 0);
            GameObject body = Object("Fairy", world);
            body.transform.localPosition = fairy.FairyPosition.transform.localPosition;
            // Tappable returns its argument, so the mover is stored with its collider and Tap
            // button already on the body.
            fairy.FairyMover = Tappable(body.AddComponent<CharacterMover>());
            // The fairy's skeleton is added directly rather than through Animator, so no
            // CharacterAnimator goes on her body.
            fairy.FairyAnimator = body.AddComponent<SkeletonAnimation>();
            // One animation suffix a fairy skin of the data (faery.json), after the plain look.
            fairy.FairySkinSuffix = new[] { string.Empty, "_c1", "_c2", "_c3", "_c4", "_c5" };

            // The timer viewer stays active while its Timer child starts hidden.
            fairy.FairyTimer = Add<TimerViewer>("Fairy Timer", canvas);
            fairy.FairyTimer.Timer = Object("Timer", fairy.FairyTimer.gameObject, false);
            fairy.FairyTimer.TimerText = Text("Time", fairy.FairyTimer.Timer);
            fairy.FairyTimer.TimerBar = Add<Slider>("Bar", fairy.FairyTimer.Timer);

            // The fairy brings up to 60 gifts at once (the golden hunt); her list holds 100.
            GiftListController gifts = fairy.GiftVisual = Add<GiftListController>("Gifts", canvas);
            gifts.InventoryViewer = Object("Inventory", gifts.gameObject, false);
            gifts.ItemIcon = Add<Image>("Icon", gifts.InventoryViewer);
            gifts.QuantityText = Text("Quantity", gifts.InventoryViewer);
            // 100 viewers numbered from 0, "Gift 0" to "Gift 99", each hidden at build, each given
            // the fairy's body as start and the one inventory viewer as target.
            gifts.Gifts = new GiftViewer[100];
            for (int i = 0; i < gifts.Gifts.Length; i++)
            {
                GiftViewer gift = gifts.Gifts[i] = Add<GiftViewer>("Gift " + i, gifts.gameObject, false);
                gift.InventoryPosition = gifts.InventoryViewer;
                gift.FairyPosition = body;
                gift.IconObject = Object("Icon", gift.gameObject);
                gift.GiftIcon = gift.IconObject.AddComponent<Image>();
                // Each gift's tap calls ClickGift on that gift alone.
                Button("Tap", gift.gameObject, gift, "ClickGift", "gift");
            }
        }

        static void Gnome(GameObject world, GameObject canvas, TavernUIController ui)
        {
            GnomeController gnome = Add<GnomeController>("Gnome Controller", world);
            GameObject body = Object("Gnome", world);
            // Same pattern as the fairy: a tappable mover and a skeleton on one body.
            gnome.GnomeMover = Tappable(body.AddComponent<CharacterMover>());
            gnome.GnomeAnimator = body.AddComponent<SkeletonAnimation>();

            // The viewer stays active so its animations can run while its panel opens.
            GnomeGiftViewer viewer = ui.GnomeGiftViewer = Add<GnomeGiftViewer>("Gnome Gift", canvas);
            ui.GnomeGiftPanel = Object("Panel", viewer.gameObject, false);
            Text("Title", ui.GnomeGiftPanel, "A gift from the gnome!");
            // The elixir and gift containers both start hidden inside the hidden panel.
            viewer.ElixirContainer = Object("Elixir", ui.GnomeGiftPanel, false);
            Text("Name", viewer.ElixirContainer, "Elixir x1");
            viewer.GiftContainer = Object("Gift", ui.GnomeGiftPanel, false);
            viewer.FoodIcon = Add<Image>("Icon", viewer.GiftContainer);
            viewer.FoodName = Add<LocalizeLabel>("Name", viewer.GiftContainer);
            // Three movers start under the gift container and are aimed at the shared inventory
            // pop-up.
            viewer.IconMover = Movers(viewer.GiftContainer, ui.InventoryPopUpController.InventoryPopUp, 3);
            Button("OK", ui.GnomeGiftPanel, ui, "DisplayGnomeGift", "OK");
        }

        static void Ads(GameObject world, GameObject canvas, TavernUIController ui)
        {
            TavernAdsController ads = Add<TavernAdsController>("Ads Controller", world);
            // The advert board is a tappable TavernObject rather than a character.
            ads.AdsVisual = Tappable(Add<TavernObject>("Ads", world));

            AdsGiftViewer viewer = ui.AdsGiftViewer = Add<AdsGiftViewer>("Ads Gift", canvas);
            ui.AdsConfirmPanel = Object("Confirm", viewer.gameObject, false);
            Text("Title", ui.AdsConfirmPanel, "Watch an advert for a reward?");
            // The confirm panel holds three reward blocks, all hidden; the gift panel below
            // repeats the same three for the reward given.
            viewer.ConfirmCoinGift = Object("Coin", ui.AdsConfirmPanel, false);
            viewer.ConfirmCoinQty = Text("Quantity", viewer.ConfirmCoinGift);
            viewer.ConfirmGoldenGift = Object("Golden Fairy", ui.AdsConfirmPanel, false);
            Text("Name", viewer.ConfirmGoldenGift, "Golden fairy");
            viewer.ConfirmDiamondGift = Object("Diamond", ui.AdsConfirmPanel, false);
            viewer.ConfirmDiamondQty = Text("Quantity", viewer.ConfirmDiamondGift);
            Button("Watch", ui.AdsConfirmPanel, ads, "ClickAds", "Watch");
            // Closing lets the offered reward rotate again (the setter flips the pause that showing set).
            Button("Close", ui.AdsConfirmPanel, ui, "DisplayAdsConfirm", "Close").onClick.AddPersistentListener(ads, "set_isAdsShownToggle", true);

            ui.AdsGiftPanel = Object("Gift", viewer.gameObject, false);
            Text("Title", ui.AdsGiftPanel, "Thanks for watching!");
            viewer.CoinGift = Object("Coin", ui.AdsGiftPanel, false);
            viewer.CoinQuantity = Text("Quantity", viewer.CoinGift);
            viewer.GoldenGift = Object("Golden Fairy", ui.AdsGiftPanel, false);
            Text("Name", viewer.GoldenGift, "Golden fairy");
            viewer.DiamondGift = Object("Diamond", ui.AdsGiftPanel, false);
            viewer.DiamondQuantity = Text("Quantity", viewer.DiamondGift);
            Button("OK", ui.AdsGiftPanel, ui, "DisplayAdsGift", "OK");

            // Coins are aimed at the Coin Counter object and drawn from a pool on the animator.
            CoinAnimator coins = Add<CoinAnimator>("Coin Animator", canvas);
            coins.CoinTarget = Object("Coin Counter", canvas);
            coins.CoinPool = coins.gameObject.AddComponent<ObjectPool>();
            // The pool size is read from CoinCount here, once; a later change to CoinCount leaves
            // this value as built.
            coins.CoinPool.PooledAmount = coins.CoinCount;
            coins.CoinPool.Parent = coins.gameObject;
            // The pooled template is a hidden Coin child of the animator with a CoinMover on it.
            coins.CoinPool.PooledObj = Object("Coin", coins.gameObject, false);
            coins.CoinPool.PooledObj.AddComponent<CoinMover>();

            // No energy: the bubble over the door opens the refill panel.
            NoEnergyViewer noEnergy = ui.NoEnergyViewer = Add<NoEnergyViewer>("No Energy", canvas);
            ui.NoEnergyPanel = Object("Panel", noEnergy.gameObject, false);
            Text("Title", ui.NoEnergyPanel, "Out of energy!");
            noEnergy.EnergyText = Text("Energy", ui.NoEnergyPanel);
            noEnergy.ElixirText = Text("Elixirs", ui.NoEnergyPanel);
            noEnergy.ElixirButton = Button("Drink", ui.NoEnergyPanel, noEnergy, "UseElixir", "Drink an elixir");
            noEnergy.AdsHint = Object("Ads Hint", ui.NoEnergyPanel, false);
            Text("Text", noEnergy.AdsHint, "The advert board has a reward for you.");
            // The no-energy viewer keeps a reference to the ads controller built above, which is
            // why this panel is built inside Ads.
            noEnergy.AdsController = ads;
            Button("Close", ui.NoEnergyPanel, ui, "DisplayNoEnergy", "Close");
        }

        static void Hunter(GameObject world, GameObject canvas, TavernUIController ui)
        {
            HunterController hunter = Add<HunterController>("Hunter Controller", world);
            // The hunter is a tappable TavernObject; the five panels below hang off the tavern UI
            // controller, and four of their viewers are also handed to the hunter controller.
            hunter.HunterObject = Tappable(Add<TavernObject>("Hunter", world));

            ui.HunterWarningPanel = Object("Hunter Warning", canvas, false);
            HunterWarningViewer warning = hunter.WarningViewer = ui.HunterWarningPanel.AddComponent<HunterWarningViewer>();
            // Two messages, both hidden: one for a level too low, one for a missing map, with the
            // button to the cartographer.
            warning.WarningLevel = Object("Level", ui.HunterWarningPanel, false);
            Text("Text", warning.WarningLevel, "Your level is too low for a hunting map.");
            warning.WarningBuy = Object("Buy", ui.HunterWarningPanel, false);
            Text("Text", warning.WarningBuy, "The hunter needs a map. The cartographer sells them.");
            warning.BuyButton = Button("Cartographer", ui.HunterWarningPanel, warning, "GoToCartographer", "Cartographer").gameObject;
            Button("Close", ui.HunterWarningPanel, ui, "DisplayHunterWarning", "Close");

            ui.HunterSelectionPanel = Object("Hunter Maps", canvas, false);
            HunterSelectionViewer selection = hunter.SelectionViewer = ui.HunterSelectionPanel.AddComponent<HunterSelectionViewer>();
            // The Maps object is an active child of the hidden selection panel, given to the
            // viewer as Parent.
            selection.Parent = Object("Maps", ui.HunterSelectionPanel);
            selection.WaitingText = Text("Waiting", ui.HunterSelectionPanel);
            selection.DungeonPreview = Add<DungeonPreviewRepo>("Previews", ui.HunterSelectionPanel);
            selection.DungeonPreview.Previews = Sprites("Dungeon", 4);
            Button("Close", ui.HunterSelectionPanel, ui, "DisplayHunterSelection", "Close");

            ui.MapSelectedPanel = Object("Map Selected", canvas, false);
            Text("Text", ui.MapSelectedPanel, "The hunter sets off!");
            Button("OK", ui.MapSelectedPanel, ui, "DisplayMapSelected", "OK");

            ui.HunterWaitingPanel = Object("Hunter Waiting", canvas, false);
            HunterWaitingViewer waiting = hunter.WaitingViewer = ui.HunterWaitingPanel.AddComponent<HunterWaitingViewer>();
            waiting.MapName = Add<LocalizeLabel>("Map", ui.HunterWaitingPanel);
            waiting.Next = Text("Next Check", ui.HunterWaitingPanel);
            waiting.Percentage = Text("Chance", ui.HunterWaitingPanel);
            // Two meat images, as in the map row prefab.
            waiting.Meats = new[] { Add<Image>("Meat 1", ui.HunterWaitingPanel), Add<Image>("Meat 2", ui.HunterWaitingPanel) };
            Button("Change Map", ui.HunterWaitingPanel, hunter, "ChangeMap", "Change map");
            Button("Close", ui.HunterWaitingPanel, ui, "DisplayHunterWaiting", "Close");

            HunterGiftViewer gift = hunter.GiftViewer = Add<HunterGiftViewer>("Hunter Gift", canvas);
            ui.HunterGiftPanel = Object("Panel", gift.gameObject, false);
            Text("Title", ui.HunterGiftPanel, "The hunter's catch!");
            gift.BG = Add<Image>("Background", ui.HunterGiftPanel);
            gift.Monster = Add<Image>("Monster", ui.HunterGiftPanel);
            gift.IngredientIcon = Add<Image>("Icon", ui.HunterGiftPanel);
            gift.IngredientName = Add<LocalizeLabel>("Name", ui.HunterGiftPanel);
            // Three movers under the gift panel aimed at the inventory pop-up, as in the gnome's
            // gift.
            gift.IconMover = Movers(ui.HunterGiftPanel, ui.InventoryPopUpController.InventoryPopUp, 3);
            Button("OK", ui.HunterGiftPanel, ui, "DisplayHunterGift", "OK");
        }

        static void Hud(GameObject hud, GameObject canvas, TavernUIController ui, PlayerUIController playerUI)
        {
            // DisplaySetting is named by both this button and the settings panel's Close;
            // DisplayCostume and DisplayOffer are paired the same way.
            Button("Settings", hud, playerUI, "DisplaySetting", "Settings");
            Button("Wardrobe", hud, playerUI, "DisplayCostume", "Wardrobe");
            // Added with no reference kept.
            Add<AchievementNotif>("Achievement Notif", hud);

            EnergyNotifController notif = Add<EnergyNotifController>("Energy Notif", hud);
            notif.FullNotif = Object("Full", notif.gameObject, false);
            Text("Text", notif.FullNotif, "Energy full! Time to hunt.");
            notif.EmptyNotif = Object("Empty", notif.gameObject, false);
            // The empty-energy notice holds a button to the no-energy panel built in Ads, through
            // the same DisplayNoEnergy its Close names.
            Button("Refill", notif.EmptyNotif, ui, "DisplayNoEnergy", "No energy");

            // The settings panel is built under the canvas, and its Close is added onto the
            // returned panel.
            playerUI.SettingPanel = SettingsPanel.Build(canvas);
            Button("Close", playerUI.SettingPanel, playerUI, "DisplaySetting", "Close");
            OnlinePanels.BuildVoucher(playerUI, canvas);   // host/Scenes/OnlinePanels.cs

            // The special offer: its HUD button, and the panel the pop-up queue opens (up to three gifts).
            OfferItemViewer offer = playerUI.OfferItemViewer = Add<OfferItemViewer>("Offer", hud);
            // Hidden at build; RemainingTime2 below is a child of it, so the time left also shows
            // on the HUD button.
            offer.OfferButton = Button("Offer", hud, playerUI, "DisplayOffer", "Special offer").gameObject;
            offer.OfferButton.SetActive(false);
            playerUI.OfferPanel = Object("Offer", canvas, false);
            offer.RemainingTime = Text("Time Left", playerUI.OfferPanel);
            offer.RemainingTime2 = Text("Time Left 2", offer.OfferButton);
            offer.Price = Text("Price", playerUI.OfferPanel);
            offer.BuyButton = Button("Buy", playerUI.OfferPanel, offer, "BuyOffer", "Buy").gameObject;
            offer.StandardIcon = Object("Standard", playerUI.OfferPanel, false);
            offer.CostumeIcon = Object("Costume", playerUI.OfferPanel, false);
            offer.IconCostume = Add<Image>("Costume Icon", offer.CostumeIcon);
            // Five gift sprites, fetched by name.
            offer.GiftIcons = Sprites("Gift", 5);
            offer.Items = new OfferItem[3];
            for (int i = 0; i < offer.Items.Length; i++)
            {
                offer.Items[i] = OfferSlot("Gift " + (i + 1), playerUI.OfferPanel);
            }
            // Close calls DisplayOffer and then SetSeenFlag on the offer viewer.
            Button("Close", playerUI.OfferPanel, playerUI, "DisplayOffer", "Close").onClick.AddPersistentListener(offer, "SetSeenFlag");
            playerUI.OfferGiftPanel = Object("Offer Gift", canvas, false);
            playerUI.OfferGiftViewer = playerUI.OfferGiftPanel.AddComponent<OfferGiftViewer>();
            // Three prize slots, matching the three offer slots above.
            playerUI.OfferGiftViewer.Prize = new OfferItem[3];
            for (int i = 0; i < 3; i++)
            {
                playerUI.OfferGiftViewer.Prize[i] = OfferSlot("Gift " + (i + 1), playerUI.OfferGiftPanel);
            }
            Button("OK", playerUI.OfferGiftPanel, playerUI, "DisplayOfferGift", "OK");

            // The starter pack gets its own repository of seven costume sprites, made under the
            // HUD.
            MarketScene.StarterPack(canvas, hud, playerUI, Icons(hud, "Costume", 7));

            playerUI.CostumePanel = Object("Wardrobe", canvas, false);
            CostumeViewer wardrobe = playerUI.CostumeViewer = playerUI.CostumePanel.AddComponent<CostumeViewer>();
            wardrobe.CostumeTabViewer = Add<WardrobeTabViewer>("Costumes", playerUI.CostumePanel);
            // Each tab lists its items under its own object.
            wardrobe.CostumeTabViewer.ItemParent = wardrobe.CostumeTabViewer.gameObject;
            wardrobe.FairyTabViewer = Add<WardrobeTabViewer>("Fairy Skins", playerUI.CostumePanel);
            wardrobe.FairyTabViewer.IsFairy = true;
            wardrobe.FairyTabViewer.ItemParent = wardrobe.FairyTabViewer.gameObject;
            // Only the fairy tab gets IsFairy and a repository of five fairy icons.
            wardrobe.FairyTabViewer.CostumeIcon = Icons(wardrobe.FairyTabViewer.gameObject, "Fairy", 5);
            Button("Close", playerUI.CostumePanel, playerUI, "DisplayCostume", "Close");

            MarketScene.DiamondShop(canvas);
        }

        static void Tutorials(GameObject canvas, TavernUIController ui, GameObject hud)
        {
            TavernTutorialController tutorial = ui.TutorialController = Add<TavernTutorialController>("Tutorials", canvas);
            tutorial.TutorialParent = tutorial.gameObject;
            // Passing true includes inactive objects in the search; the notifier is there because
            // Hud ran first.
            tutorial.EnergyNotif = hud.GetComponentInChildren<EnergyNotifController>(true);
            // Empty until a tutorial prefab is loaded.
            tutorial.FirstWeaponTutorial = None<FirstWeaponTutorial>();
            tutorial.KitchenTutorial = None<KitchenTutorial>();
            // A chained assignment: None is called once, and its result goes into all five fields.
            tutorial.FairyTutorial = tutorial.AdsTutorial = tutorial.GnomeTutorial = tutorial.ElixirTutorial = tutorial.HunterTutorial = None<FairyTutorial>();
        }

        static void PopUps(GameObject canvas, TavernUIController ui, PlayerUIController playerUI)
        {
            PopUpQueue queue = Add<PopUpQueue>("Pop Up Queue", canvas);

            RateUsController rate = Add<RateUsController>("Rate Us", canvas);
            ui.RateUsPanel = Object("Panel", rate.gameObject, false);
            Text("Text", ui.RateUsPanel, "Enjoying the tavern? Please rate us!");
            // Each of the three buttons calls its own RateUsController method and then
            // DisplayRateUs on the tavern UI.
            Button("Rate", ui.RateUsPanel, rate, "Rate", "Rate").onClick.AddPersistentListener(ui, "DisplayRateUs");
            Button("Later", ui.RateUsPanel, rate, "CancelRate", "Later").onClick.AddPersistentListener(ui, "DisplayRateUs");
            Button("Never", ui.RateUsPanel, rate, "NeverRate", "Never").onClick.AddPersistentListener(ui, "DisplayRateUs");

            Add<DailyLoginController>("Daily Login", canvas);
            LoginRewardViewer login = ui.LoginRewardViewer = Add<LoginRewardViewer>("Login Reward", canvas);
            ui.DailyLoginPanel = Object("Panel", login.gameObject, false);
            Text("Title", ui.DailyLoginPanel, "Daily reward");
            login.DaysLeft = Text("Days Left", ui.DailyLoginPanel);
            login.TargetPosition = ui.InventoryPopUpController.InventoryPopUp;
            // Seven day slots, "Day 1" to "Day 7", each with its claimed mark and claimed
            // background hidden.
            login.Items = new LoginItemViewer[7];
            for (int i = 0; i < login.Items.Length; i++)
            {
                LoginItemViewer item = login.Items[i] = Add<LoginItemViewer>("Day " + (i + 1), ui.DailyLoginPanel);
                item.Day = Add<LocalizeLabel>("Day", item.gameObject);
                item.ItemName = Add<LocalizeLabel>("Name", item.gameObject);
                item.ItemQty = Text("Quantity", item.gameObject);
                item.ItemIcon = Add<Image>("Icon", item.gameObject);
                item.ClaimedIcon = Object("Claimed", item.gameObject, false);
                Text("Text", item.ClaimedIcon, "Claimed");
                item.ClaimBG = Object("Claimed Background", item.gameObject, false);
            }
            // The pool's template is a single mover made by Movers, aimed at the inventory pop-up
            // and then hidden; the pool amount is three.
            login.MoverPool = login.gameObject.AddComponent<ObjectPool>();
            login.MoverPool.PooledAmount = 3;
            login.MoverPool.Parent = login.gameObject;
            login.MoverPool.PooledObj = Movers(login.gameObject, login.TargetPosition, 1)[0].gameObject;
            login.MoverPool.PooledObj.SetActive(false);
            Button("OK", ui.DailyLoginPanel, ui, "DisplayDailyLogin", "OK");

            // PopUpType: rate us, Facebook sign-in, daily login, offer.
            queue.PopUps = new[] { ui.RateUsPanel, OnlinePanels.BuildFacebookLogin(canvas).DescPopUp, ui.DailyLoginPanel, playerUI.OfferPanel };
        }

        // ---- prefabs ----

        static GameObject Customer(int id)
        {
            // Off screen on the right, where a customer walks in from and out to.
            GameObject root = Object("Customer " + id);
            root.transform.localPosition = new Vector3(6, 0);
            // The returned CharacterAnimator is not kept; it stays on the root together with its
            // skeleton.
            Animator(root);
            // A customer is tapped through its mover, as the fairy and the gnome are.
            Tappable(root.AddComponent<CharacterMover>());
            root.AddComponent<CharacterVoice>();
            Engine.FillSerializedFields(root);
            return root;
        }

        static GameObject MapItem()
        {
            MapItemViewer map = Add<MapItemViewer>("Map");
            // The "Hunting here" mark starts hidden.
            map.SetIcon = Object("Hunting Here", map.gameObject, false);
            Text("Text", map.SetIcon, "Hunting here");
            map.MapIcon = Add<Image>("Icon", map.gameObject);
            map.Name = Add<LocalizeLabel>("Name", map.gameObject);
            map.Level = Text("Level", map.gameObject);
            map.CatchRate = Text("Catch Rate", map.gameObject);
            map.Target = new[] { Add<Image>("Meat 1", map.gameObject), Add<Image>("Meat 2", map.gameObject) };
            Button("Choose", map.gameObject, map, "ChooseMap", "Hunt here");
            Engine.FillSerializedFields(map.gameObject);
            return map.gameObject;
        }

        static GameObject WardrobeRow()
        {
            WardrobeItem row = Add<WardrobeItem>("Wardrobe Item");
            row.Icon = Add<Image>("Icon", row.gameObject);
            row.Name = Add<LocalizeLabel>("Name", row.gameObject);
            row.EquipButton = Add<Button>("Equip", row.gameObject);
            // The equip button's label is a LocalizeLabel child of the button.
            row.EquipLabel = Add<LocalizeLabel>("Label", row.EquipButton.gameObject);
            Engine.FillSerializedFields(row.gameObject);
            return row.gameObject;
        }

        static GameObject FirstWeapon()
        {
            FirstWeaponTutorial tutorial = Add<FirstWeaponTutorial>("First Weapon");
            // Both tutorial panels start hidden; Next and Go name the tutorial's own methods.
            tutorial.FirstWeaponPanel = Object("First Weapon Panel", tutorial.gameObject, false);
            Text("Text", tutorial.FirstWeaponPanel, "Here is your first weapon! Let's hunt for ingredients.");
            tutorial.FirstWeaponPopUp = tutorial.FirstWeaponPanel.AddComponent<PopUpAnimator>();
            Button("Next", tutorial.FirstWeaponPanel, tutorial, "Next", "Next");
            tutorial.ForceDungeonPanel = Object("Force Dungeon Panel", tutorial.gameObject, false);
            Text("Text", tutorial.ForceDungeonPanel, "Go to the dungeon!");
            Button("Go", tutorial.ForceDungeonPanel, tutorial, "GoToSelectionFloor", "Go");
            Engine.FillSerializedFields(tutorial.gameObject);
            return tutorial.gameObject;
        }

        static GameObject KitchenTutorialPrefab()
        {
            KitchenTutorial tutorial = Add<KitchenTutorial>("Kitchen Tutorial");
            // Same layout as FirstWeapon, with GoToKitchen in place of GoToSelectionFloor.
            tutorial.KitchenTutorialPanel = Object("Kitchen Tutorial Panel", tutorial.gameObject, false);
            Text("Text", tutorial.KitchenTutorialPanel, "Now let's cook what you hunted!");
            tutorial.KitchenTutorialPopUp = tutorial.KitchenTutorialPanel.AddComponent<PopUpAnimator>();
            Button("Next", tutorial.KitchenTutorialPanel, tutorial, "Next", "Next");
            tutorial.ForceKitchenPanel = Object("Force Kitchen Panel", tutorial.gameObject, false);
            Text("Text", tutorial.ForceKitchenPanel, "Go to the kitchen!");
            Button("Go", tutorial.ForceKitchenPanel, tutorial, "GoToKitchen", "Go");
            Engine.FillSerializedFields(tutorial.gameObject);
            return tutorial.gameObject;
        }

        static GameObject FairyTutorialPrefab(string name, string text)
        {
            // All five tavern tutorials share this builder; only the root's name and the text
            // differ.
            FairyTutorial tutorial = Add<FairyTutorial>(name);
            tutorial.FairyPanel = Object("Panel", tutorial.gameObject, false);
            Text("Text", tutorial.FairyPanel, text);
            tutorial.FairyPopUp = tutorial.FairyPanel.AddComponent<PopUpAnimator>();
            Button("Close", tutorial.FairyPanel, tutorial, "CloseTutorial", "OK");
            Engine.FillSerializedFields(tutorial.gameObject);
            return tutorial.gameObject;
        }

        // ---- pieces ----

        /// <summary>
        /// The tap on the object's collider: a button sending it OnMouseUpAsButton.
        /// </summary>
        static T Tappable<T>(T target) where T : Component
        {
            // The collider goes on the target's object, and the Tap child button then names
            // OnMouseUpAsButton, which T must have as a method.
            target.gameObject.AddComponent<BoxCollider2D>();
            Button("Tap", target.gameObject, target, "OnMouseUpAsButton");
            return target;
        }

        static CharacterAnimator Animator(GameObject body)
        {
            // Both components go on the body, and the skeleton is stored on the animator.
            CharacterAnimator animator = body.AddComponent<CharacterAnimator>();
            animator.Skeleton = body.AddComponent<SkeletonAnimation>();
            return animator;
        }

        static IngredientUIMover[] Movers(GameObject parent, GameObject target, int count)
        {
            // Movers are numbered from 1: a count of 3 gives "Mover 1" to "Mover 3", each with an
            // Icon child holding an Image and aimed at target.
            IngredientUIMover[] movers = new IngredientUIMover[count];
            for (int i = 0; i < count; i++)
            {
                IngredientUIMover mover = movers[i] = Add<IngredientUIMover>("Mover " + (i + 1), parent);
                mover.InventoryPosition = target;
                mover.IconObject = Object("Icon", mover.gameObject);
                mover.GiftIcon = mover.IconObject.AddComponent<Image>();
            }
            return movers;
        }

        static OfferItem OfferSlot(string name, GameObject parent)
        {
            OfferItem slot = Add<OfferItem>(name, parent);
            slot.GiftIcon = Add<Image>("Icon", slot.gameObject);
            slot.GiftName = Add<LocalizeLabel>("Name", slot.gameObject);
            slot.GiftyQty = Text("Quantity", slot.gameObject);
            // The name box and the Ready container start hidden.
            slot.GiftNameContainer = Object("Name Box", slot.gameObject, false);
            slot.DetailContainer = Object("Ready", slot.gameObject, false);
            return slot;
        }

        static MonsterBookRepo Icons(GameObject parent, string name, int count)
        {
            // This overload makes a child repository named "<name> Icons" and returns the
            // component.
            MonsterBookRepo repo = Add<MonsterBookRepo>(name + " Icons", parent);
            repo.Avatars = Sprites(name, count);
            return repo;
        }

        static GameObject Icons(string prefab, string name, int count)
        {
            // This overload makes a root object named after the prefab key and returns that
            // object, the form Resources.Define takes.
            MonsterBookRepo repo = Add<MonsterBookRepo>(prefab);
            repo.Avatars = Sprites(name, count);
            return repo.gameObject;
        }

        static SceneController SceneController()
        {
            // global:: is needed because inside TavernScene the name SceneController refers to
            // this method, which hides the type.
            return global::SceneController.Instance;
        }
    }
}
