/*
 * Registers the market scene builder and six row templates under their Resources paths, so the
 * shops can load the rows by path. Build lays out one canvas. The canvas holds the market
 * controllers, a tab bar whose buttons switch tabs, clear badges and refresh the recipes, and a
 * hidden content object per tab. It also holds the shared inventory pop-up and inventory target,
 * the buy confirm panel, the diamond shop and a HUD with the offer and starter pack panels. Small
 * helpers (Pages, Gifts, Mover, Levels, Wear, DiamondItems, Pool) give the shops and rows a shared
 * shape. The shared "Inventory" object is the flight target for grocery, elixir and coin
 * animations.
 */
using Renvetra.Localize;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The market: a tab per shop (blacksmith, grocery, recipes, maps, tailor, black market), the
    /// buy confirmation, the inventory pop-up, the badges of new items and the diamond shop; and
    /// the rows its shops load from Resources.
    /// </summary>
    public static class MarketScene
    {
        /// <summary>
        /// A tab's position in this array is the index passed to ShowTab and stored in ui.Tabs.
        /// Build reads ui.Tabs through MarketUIController's BLACKSMITH to BLACK_MARKET constants,
        /// so the order here must match them. TabNotif is read with the same index, so it needs at
        /// least as many entries.
        /// </summary>
        static readonly string[] TabNames = { "Blacksmith", "Grocery", "Recipes", "Maps", "Tailor", "Black Market" };
        // The badge each tab clears (MarketNotifController), by tab.
        static readonly string[] TabNotif = { "ShowEquip", "ShowIngredient", "ShowRecipe", "ShowMap", null, null };

        /// <summary>
        /// Builds nothing itself; it only registers the scene and the six row factories, which run
        /// when requested.
        /// </summary>
        public static void Define()
        {
            SceneManager.Define("Market", Build);
            Resources.Define("Market/BS Item", BlacksmithRow);
            Resources.Define("Market/Grocery Item", GroceryRow);
            Resources.Define("Market/Recipe Item", RecipeRow);
            Resources.Define("Market/Map Item", MapRow);
            Resources.Define("Market/Costume Item", CostumeRow);
            Resources.Define("Market/Fairy Item", FairyRow);
        }

        /// <summary>
        /// Sets the market's components and the tabs first, then fills each tab through ui.Tabs,
        /// then adds the confirm panel, the diamond shop and the HUD. The HUD takes the tailor's
        /// viewer, so the tabs must be filled before it.
        /// </summary>
        static void Build()
        {
            GameObject canvas = Object("Canvas");
            GameObject market = Object("Market", canvas);
            MarketUIController ui = market.AddComponent<MarketUIController>();
            // These two controllers are added without fields set here.
            market.AddComponent<MarketShopController>();
            market.AddComponent<HunterMarketController>();
            MarketNotifController notif = market.AddComponent<MarketNotifController>();
            // On the market, so its rows are made at the start; the tab then checks them when shown.
            RecipeShopViewer recipes = market.AddComponent<RecipeShopViewer>();
            Button("Back", market, ui, "BackToTavern", "Back");

            GameObject bar = Object("Tabs", canvas);
            // One hidden content object per tab, made under the canvas rather than the bar.
            ui.Tabs = new GameObject[TabNames.Length];
            for (int i = 0; i < TabNames.Length; i++)
            {
                Button tab = Add<Button>(TabNames[i] + " Tab", bar);
                Text("Label", tab.gameObject, TabNames[i]);
                // Each tab passes its own index, so the Grocery tab calls ShowTab(1).
                tab.onClick.AddPersistentListener(ui, "ShowTab", i);
                // A tab with a null entry (Tailor and Black Market) gets no badge-clearing call.
                if (TabNotif[i] != null) tab.onClick.AddPersistentListener(notif, TabNotif[i]);
                // Only the recipe tab also refreshes the recipe viewer, after ShowTab and the
                // badge call in the order added.
                if (i == MarketUIController.RECIPE) tab.onClick.AddPersistentListener(recipes, "RefreshData");
                ui.Tabs[i] = Object(TabNames[i], canvas, false);
            }
            // Badges exist only for the four tabs that have a TabNotif entry.
            MarketShopsNotifViewer badges = bar.AddComponent<MarketShopsNotifViewer>();
            badges.BSNotif = Badge(bar, "Blacksmith");
            badges.ShopNotif = Badge(bar, "Grocery");
            badges.RecipeNotif = Badge(bar, "Recipes");
            badges.MapNotif = Badge(bar, "Maps");

            InventoryPopUpController popUp = Add<InventoryPopUpController>("Inventory Pop Up", canvas);
            popUp.InventoryPopUp = Object("Pop Up", popUp.gameObject, false);
            popUp.QuantityText = Text("Quantity", popUp.InventoryPopUp);
            popUp.ItemIcon = Add<Image>("Icon", popUp.InventoryPopUp);
            // The object animated items fly to; grocery, elixirs and the coin animator all point
            // at it.
            GameObject inventory = Object("Inventory", canvas);
            ui.InventPopUp = popUp;

            BlacksmithViewer blacksmith = ui.Tabs[MarketUIController.BLACKSMITH].AddComponent<BlacksmithViewer>();
            Pages(blacksmith.gameObject, out blacksmith.ItemParent, out blacksmith.ItemList, out blacksmith.PageSelectionParent, out blacksmith.PageSelection);
            blacksmith.WeaponRepo = Add<WeaponRepo>("Weapons", blacksmith.gameObject);
            // Four icon slots for the blacksmith's weapons.
            blacksmith.WeaponRepo.WeaponIcons = new Sprite[4];

            GroceryViewer grocery = ui.Tabs[MarketUIController.GROCERY].AddComponent<GroceryViewer>();
            Pages(grocery.gameObject, out grocery.ItemParent, out grocery.ItemList, out grocery.PageSelectionParent, out grocery.PageSelection);
            grocery.InventoryTarget = inventory;

            // The recipe viewer lives on the market object, but its pages go under the recipe tab.
            Pages(ui.Tabs[MarketUIController.RECIPE], out recipes.ItemParent, out recipes.ItemList, out recipes.PageSelectionParent, out recipes.PageSelection);

            MapShopViewer maps = ui.Tabs[MarketUIController.MAP].AddComponent<MapShopViewer>();
            Pages(maps.gameObject, out maps.ItemParent, out maps.ItemList, out maps.PageSelectionParent, out maps.PageSelection);
            maps.MapRepo = Add<WeaponRepo>("Maps", maps.gameObject);
            // The map shop reuses WeaponRepo for its icons, also with four slots.
            maps.MapRepo.WeaponIcons = new Sprite[4];

            // The tailor returns its shop viewer, which the HUD later uses for its wardrobe.
            ui.CostumeViewer = Tailor(ui.Tabs[MarketUIController.COSTUME], canvas);
            BlackMarket(ui, ui.Tabs[MarketUIController.BLACK_MARKET], popUp, inventory);

            // Buy is wired to the confirm viewer, while Cancel calls DisplayConfirm on the market
            // UI.
            ui.ConfirmPanel = Object("Confirm", canvas, false);
            ui.ConfirmViewer = ui.ConfirmPanel.AddComponent<ConfirmViewer>();
            ui.ConfirmViewer.ItemIcon = Add<Image>("Icon", ui.ConfirmPanel);
            ui.ConfirmViewer.ItemQty = Text("Quantity", ui.ConfirmPanel);
            ui.ConfirmViewer.Price = Text("Price", ui.ConfirmPanel);
            Button("Buy", ui.ConfirmPanel, ui.ConfirmViewer, "Buy", "Buy");
            Button("Cancel", ui.ConfirmPanel, ui, "DisplayConfirm", "Cancel");

            // The returned shop is not kept here.
            DiamondShop(canvas);
            Hud(canvas, ui.CostumeViewer);
        }

        /// <summary>
        /// The player's panels the market shows: the special offer (through the pop-up queue) and
        /// the starter packs of its menu button.
        /// </summary>
        static void Hud(GameObject canvas, CostumeShopViewer tailor)
        {
            // Ahead of the offer, so the queue is up when the offer asks for it.
            // PopUpType: rate us, Facebook sign-in, daily login (none here), offer.
            PopUpQueue queue = Add<PopUpQueue>("Pop Up Queue", canvas);
            // The settings, voucher and voucher gift panels are hidden placeholders under the
            // canvas.
            GameObject hud = Object("HUD", canvas);
            PlayerUIController playerUI = hud.AddComponent<PlayerUIController>();
            playerUI.SettingPanel = Object("Settings", canvas, false);
            playerUI.VoucherPanel = Object("Voucher", canvas, false);
            playerUI.VoucherGiftPanel = Object("Voucher Gift", canvas, false);
            // The HUD's wardrobe is the one made by the tailor, so the HUD and the shop rows share
            // it.
            playerUI.CostumeViewer = tailor.CostumeViewer;
            playerUI.CostumePanel = tailor.CostumeViewer.gameObject;

            // The offer viewer is stored on the player UI and held locally in the same statement.
            OfferItemViewer offer = playerUI.OfferItemViewer = Add<OfferItemViewer>("Offer", hud);
            offer.OfferButton = Button("Offer", hud, playerUI, "DisplayOffer", "Special offer").gameObject;
            // The offer button starts hidden, and its own time text sits inside it.
            offer.OfferButton.SetActive(false);
            offer.RemainingTime2 = Text("Time Left", offer.OfferButton);
            playerUI.OfferPanel = Object("Offer", canvas, false);
            offer.RemainingTime = Text("Time Left", playerUI.OfferPanel);
            offer.Price = Text("Price", playerUI.OfferPanel);
            offer.BuyButton = Button("Buy", playerUI.OfferPanel, offer, "BuyOffer", "Buy").gameObject;
            // Five empty gift icon slots for the offer.
            offer.GiftIcons = new Sprite[5];
            offer.Items = Gifts(playerUI.OfferPanel);
            // Close runs DisplayOffer and then SetSeenFlag, in the order the listeners were added.
            Button("Close", playerUI.OfferPanel, playerUI, "DisplayOffer", "Close").onClick.AddPersistentListener(offer, "SetSeenFlag");
            playerUI.OfferGiftPanel = Object("Offer Gift", canvas, false);
            playerUI.OfferGiftViewer = playerUI.OfferGiftPanel.AddComponent<OfferGiftViewer>();
            playerUI.OfferGiftViewer.Prize = Gifts(playerUI.OfferGiftPanel);
            Button("OK", playerUI.OfferGiftPanel, playerUI, "DisplayOfferGift", "OK");

            GameObject none = Object("No Pop Up", canvas, false);
            // The queue is indexed by pop-up type, so the first three types share one hidden
            // placeholder and the fourth gets the offer panel.
            queue.PopUps = new[] { none, none, none, playerUI.OfferPanel };

            StarterPack(canvas, hud, playerUI, tailor.CostumeRepo);
        }

        /// <summary>
        /// The starter pack panel and the HUD button that opens it through its menu viewer (which
        /// fills the cards once the store is ready); the market and the tavern hold one.
        /// </summary>
        public static void StarterPack(GameObject canvas, GameObject hud, PlayerUIController playerUI, MonsterBookRepo costumes)
        {
            playerUI.StarterPackPanel = Object("Starter Pack", canvas, false);
            StarterPackViewer starter = playerUI.StarterPackViewer = playerUI.StarterPackPanel.AddComponent<StarterPackViewer>();
            starter.CostumeRepo = costumes;
            // One card per entry in the game data's OffersLevel list, so
            // GameDataInitiator.Instance must be ready when this runs. An empty list gives a panel
            // with only a close button.
            starter.Items = new StarterItem[GameDataInitiator.Instance.OfferMaxList.OffersLevel.Count];
            for (int i = 0; i < starter.Items.Length; i++)
            {
                StarterItem card = starter.Items[i] = Add<StarterItem>("Pack " + i, playerUI.StarterPackPanel);
                card.ParentViewer = starter;
                card.Price = Text("Price", card.gameObject);
                card.BuyButton = Add<Button>("Buy", card.gameObject);
                // The buy button passes false to ClickBuy.
                card.BuyButton.onClick.AddPersistentListener(card, "ClickBuy", false);
                Text("Label", card.BuyButton.gameObject, "Buy");
                card.Items = Gifts(card.gameObject);
            }
            Button("Close", playerUI.StarterPackPanel, playerUI, "DisplayStarterPack", "Close");

            StarterPackMarketViewer menu = Add<StarterPackMarketViewer>("Starter Pack Menu", hud);
            menu.StarterPackViewer = starter;
            // The menu button calls the menu viewer's DisplayStarterPack first and the player UI's
            // second.
            Button button = Button("Starter Pack", hud, menu, "DisplayStarterPack", "Starter pack");
            button.onClick.AddPersistentListener(playerUI, "DisplayStarterPack");
            menu.StarterPackMenuButton = button.gameObject;
        }

        /// <summary>
        /// Three gift slots named "Gift 1" to "Gift 3", each with a hidden name box and detail
        /// holder.
        /// </summary>
        static OfferItem[] Gifts(GameObject parent)
        {
            OfferItem[] gifts = new OfferItem[3];
            for (int i = 0; i < gifts.Length; i++)
            {
                gifts[i] = Add<OfferItem>("Gift " + (i + 1), parent);
                gifts[i].GiftNameContainer = Object("Name Box", gifts[i].gameObject, false);
                gifts[i].DetailContainer = Object("Detail", gifts[i].gameObject, false);
                gifts[i].GiftName = Add<LocalizeLabel>("Name", gifts[i].gameObject);
                gifts[i].GiftyQty = Text("Quantity", gifts[i].gameObject);
            }
            return gifts;
        }

        /// <summary>
        /// The diamond shop panel, hidden until DisplayShop; every scene that sends the player to
        /// it holds one.
        /// </summary>
        public static DiamondShop DiamondShop(GameObject canvas)
        {
            DiamondShop shop = Add<DiamondShop>("Diamond Shop", canvas);
            shop.ShopPanel = Object("Shop", shop.gameObject, false);
            // Both text arrays and the rows follow MyIAP.DiamondPacks. Each buy button passes its
            // own index, so row 2 calls BuyDiamond(2).
            shop.PackQuantities = new Text[MyIAP.DiamondPacks.Length];
            shop.PackPrices = new Text[MyIAP.DiamondPacks.Length];
            for (int i = 0; i < MyIAP.DiamondPacks.Length; i++)
            {
                GameObject pack = Object("Pack " + i, shop.ShopPanel);
                shop.PackQuantities[i] = Text("Diamonds", pack);
                shop.PackPrices[i] = Text("Price", pack);
                Add<Button>("Buy", pack).onClick.AddPersistentListener(shop, "BuyDiamond", i);
            }
            Button("Close", shop.ShopPanel, shop, "DisplayShop", "Close");
            return shop;
        }

        /// <summary>
        /// A hidden "New!" badge on the tab bar, named after its tab.
        /// </summary>
        static GameObject Badge(GameObject bar, string tab)
        {
            GameObject badge = Object(tab + " Badge", bar, false);
            Text("Label", badge, "New!");
            return badge;
        }

        /// <summary>
        /// Makes the page template and page dot template a paged shop uses: "Pages" holds one
        /// "Page", and "Page Dots" holds one "Dot".
        /// </summary>
        static void Pages(GameObject tab, out GameObject parent, out GameObject list, out GameObject selectionParent, out GameObject selection)
        {
            parent = Object("Pages", tab);
            list = Object("Page", parent);
            selectionParent = Object("Page Dots", tab);
            selection = Object("Dot", selectionParent);
        }

        /// <summary>
        /// The costume and fairy skin windows share one set of page dots. Their tab buttons call
        /// SwitchTab with true for costumes and false for fairy skins.
        /// </summary>
        static CostumeShopViewer Tailor(GameObject tab, GameObject canvas)
        {
            CostumeShopViewer shop = tab.AddComponent<CostumeShopViewer>();
            shop.CostumeWindow = Object("Costumes", tab);
            // Both windows start shown: the shop clones its pages when it starts, and rows on a
            // hidden page would be left out.
            shop.FairySkinWindow = Object("Fairy Skins", tab);
            shop.CostumeTabButton = Add<Button>("Costumes Tab", tab);
            shop.CostumeTabButton.onClick.AddPersistentListener(shop, "SwitchTab", true);
            shop.FairyTabButton = Add<Button>("Fairy Skins Tab", tab);
            shop.FairyTabButton.onClick.AddPersistentListener(shop, "SwitchTab", false);
            // Costume 5 comes only with the offers and starter packs.
            shop.LimitedCostumeId = new[] { 5 };
            // No fairy skin is limited.
            shop.LimitedfairySkinId = new int[0];
            shop.CostumeItemParent = Object("Pages", shop.CostumeWindow);
            shop.CostumeItemList = Object("Page", shop.CostumeItemParent);
            shop.FairySkinItemParent = Object("Pages", shop.FairySkinWindow);
            shop.FairySkinItemList = Object("Page", shop.FairySkinItemParent);
            shop.PageSelectionParent = Object("Page Dots", tab);
            shop.PageSelection = Object("Dot", shop.PageSelectionParent);
            // Costume portraits sit one above the tailor id.
            shop.CostumeRepo = Add<MonsterBookRepo>("Costume Portraits", tab);
            shop.CostumeRepo.Avatars = new Sprite[7];
            shop.FairySkinRepo = Add<MonsterBookRepo>("Fairy Portraits", tab);
            // Five fairy skin portrait slots.
            shop.FairySkinRepo.Avatars = new Sprite[5];

            // The wardrobe the rows equip through, as the HUD holds it.
            CostumeViewer wardrobe = Add<CostumeViewer>("Wardrobe", canvas, false);
            wardrobe.CostumeTabViewer = Add<WardrobeTabViewer>("Costumes", wardrobe.gameObject);
            wardrobe.CostumeTabViewer.CostumeIcon = shop.CostumeRepo;
            wardrobe.FairyTabViewer = Add<WardrobeTabViewer>("Fairy Skins", wardrobe.gameObject);
            wardrobe.FairyTabViewer.IsFairy = true;
            wardrobe.FairyTabViewer.CostumeIcon = shop.FairySkinRepo;
            shop.CostumeViewer = wardrobe;
            return shop;
        }

        static void BlackMarket(MarketUIController ui, GameObject tab, InventoryPopUpController popUp, GameObject inventory)
        {
            GameObject elixirs = Object("Elixirs", tab);
            ElixirShopController elixirShop = elixirs.AddComponent<ElixirShopController>();
            // Three elixir packs: 1 for 10 diamonds, 5 for 45 and 10 for 80. That is 10, 9 and 8
            // diamonds per elixir.
            elixirShop.Items = new[] { Pack(1, 10), Pack(5, 45), Pack(10, 80) };
            ElixirShopViewer elixirViewer = elixirs.AddComponent<ElixirShopViewer>();
            elixirViewer.ElixirsShop = elixirShop;
            // One buy row per elixir pack, so the rows follow the Items array above.
            elixirViewer.Items = DiamondItems(elixirs, elixirShop.Items.Length);
            elixirViewer.InventPopUp = popUp;
            elixirViewer.InventTarget = inventory;
            // Elixir animations are pooled copies of a hidden mover.
            elixirViewer.ElixirPool = Pool(elixirs, "Elixir Pool", Mover);
            ui.ElixirViewer = elixirViewer;

            GameObject coins = Object("Coins", tab);
            CoinShopController coinShop = coins.AddComponent<CoinShopController>();
            CoinShopViewer coinViewer = coins.AddComponent<CoinShopViewer>();
            coinViewer.CoinShop = coinShop;
            // The row count comes from DiamondNeeded as the newly added coin shop controller holds
            // it.
            coinViewer.Items = DiamondItems(coins, coinShop.DiamondNeeded.Length);
            ui.CoinViewer = coinViewer;

            CoinAnimator coinAnimator = Add<CoinAnimator>("Coin Animator", tab);
            // Coin animations pool a plain CoinMover, made by the lambda under the pool.
            coinAnimator.CoinPool = Pool(coinAnimator.gameObject, "Coin Pool", parent => Add<CoinMover>("Coin", parent).gameObject);
            coinAnimator.CoinTarget = inventory;
        }

        static BMItem Pack(int quantity, int price)
        {
            return new BMItem { Quantity = quantity, DiamondPrice = price };
        }

        static DiamondItem[] DiamondItems(GameObject parent, int count)
        {
            DiamondItem[] items = new DiamondItem[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = Add<DiamondItem>("Pack " + i, parent);
                items[i].ItemName = Add<LocalizeLabel>("Name", items[i].gameObject);
                items[i].BuyButton = Button("Buy", items[i].gameObject, items[i], "ClickBuy", "Buy");
            }
            return items;
        }

        /// <summary>
        /// The template is made under the pool by the given factory and deactivated. The pool is
        /// set to five copies and uses its own object as their parent.
        /// </summary>
        static ObjectPool Pool(GameObject parent, string name, System.Func<GameObject, GameObject> template)
        {
            ObjectPool pool = Add<ObjectPool>(name, parent);
            pool.PooledAmount = 5;
            pool.Parent = pool.gameObject;
            pool.PooledObj = template(pool.gameObject);
            pool.PooledObj.SetActive(false);
            return pool;
        }

        /// <summary>
        /// A hidden mover with an "Icon" child whose Image is the gift icon.
        /// </summary>
        static GameObject Mover(GameObject parent)
        {
            IngredientUIMover mover = Add<IngredientUIMover>("Mover", parent, false);
            mover.IconObject = Object("Icon", mover.gameObject);
            mover.GiftIcon = mover.IconObject.AddComponent<Image>();
            return mover.gameObject;
        }

        /// <summary>
        /// Rows are made without a parent, because they are templates the shop loads by path.
        /// </summary>
        static GameObject GroceryRow()
        {
            GroceryItemViewer row = Add<GroceryItemViewer>("Grocery Item");
            row.Name = Add<LocalizeLabel>("Name", row.gameObject);
            row.BuyButton = Button("Buy", row.gameObject, row, "Buy", "Buy");
            row.LockPanel = Object("Lock", row.gameObject, false);
            row.UnlockText = Add<LocalizeLabel>("Unlock", row.LockPanel);
            // One mover for each 2 of a bundle of 10.
            row.Mover = new IngredientUIMover[5];
            for (int i = 0; i < row.Mover.Length; i++)
            {
                row.Mover[i] = Mover(row.gameObject).GetComponent<IngredientUIMover>();
            }
            // Runs last, after the row's fields are set by hand.
            Engine.FillSerializedFields(row.gameObject);
            return row.gameObject;
        }

        /// <summary>
        /// Levels also runs FillSerializedFields, so this row needs no call of its own.
        /// </summary>
        static GameObject BlacksmithRow()
        {
            BlacksmithItem row = Add<BlacksmithItem>("BS Item");
            row.Name = Add<LocalizeLabel>("Name", row.gameObject);
            Levels(row, out row.BuyButton, out row.BuyButtonObj, out row.BuyText, out row.PriceHolder, out row.Price,
                out row.Level, out row.LevelText, out row.MaxLevel, out row.LockPanel, out row.UnlockText);
            return row.gameObject;
        }

        static GameObject RecipeRow()
        {
            RecipeShopItem row = Add<RecipeShopItem>("Recipe Item");
            row.Name = Add<LocalizeLabel>("Name", row.gameObject);
            row.ButtonObject = Object("Buy Button", row.gameObject);
            row.BuyButton = Button("Buy", row.ButtonObject, row, "Buy", "Buy");
            row.LearnedIcon = Object("Learned", row.gameObject, false);
            Text("Label", row.LearnedIcon, "Learned");
            row.LockPanel = Object("Lock", row.gameObject, false);
            row.UnlockText = Add<LocalizeLabel>("Unlock", row.LockPanel);
            Engine.FillSerializedFields(row.gameObject);
            return row.gameObject;
        }

        static GameObject MapRow()
        {
            MapShopItem row = Add<MapShopItem>("Map Item");
            row.Name = Add<LocalizeLabel>("Name", row.gameObject);
            row.Description = Add<LocalizeLabel>("Description", row.gameObject);
            Levels(row, out row.BuyButton, out row.BuyButtonObj, out row.BuyText, out row.PriceHolder, out row.Price,
                out row.Level, out row.LevelText, out row.MaxLevel, out row.LockPanel, out row.UnlockText);
            return row.gameObject;
        }

        // The parts shared by blacksmith and map rows, after their labels: the buy button, the price
        // in coins, the level, the max-level mark and the lock.
        static void Levels(Component row, out Button buy, out GameObject buyObject, out LocalizeLabel buyText,
            out GameObject priceHolder, out Text price, out GameObject level, out Text levelText, out GameObject maxLevel,
            out GameObject lockPanel, out LocalizeLabel unlockText)
        {
            // The buy button is made without a label. A LocalizeLabel child set to "Buy" is added
            // instead and returned as buyText.
            buy = Button("Buy", row.gameObject, row, "ClickBuy");
            buyObject = buy.gameObject;
            buyText = Add<LocalizeLabel>("Label", buyObject);
            buyText.text = "Buy";
            priceHolder = Object("Price", row.gameObject);
            price = Text("Coins", priceHolder);
            // The level and max-level marks start hidden, while the price holder starts shown.
            level = Object("Level", row.gameObject, false);
            levelText = Text("Value", level);
            maxLevel = Object("Max Level", row.gameObject, false);
            Text("Label", maxLevel, "MAX");
            lockPanel = Object("Lock", row.gameObject, false);
            unlockText = Add<LocalizeLabel>("Unlock", lockPanel);
            Engine.FillSerializedFields(row.gameObject);
        }

        /// <summary>
        /// Costume and fairy rows are built by Wear and differ only in the fields the parts go to.
        /// </summary>
        static GameObject CostumeRow()
        {
            CostumeShopItemViewer row = Add<CostumeShopItemViewer>("Costume Item");
            row.CostumeIcon = Wear(row.gameObject, row, out row.Name, out row.Description, out row.BuyButtonHolder, out row.BuyButton,
                out row.PriceHolder, out row.Price, out row.ObtainedLabel, out row.ChangeCostumButton, out row.ChangeButtonLabel);
            return row.gameObject;
        }

        static GameObject FairyRow()
        {
            FairyShopItemViewer row = Add<FairyShopItemViewer>("Fairy Item");
            row.FairySkinIcon = Wear(row.gameObject, row, out row.Name, out row.Description, out row.BuyButtonHolder, out row.BuyButton,
                out row.PriceHolder, out row.Price, out row.ObtainedLabel, out row.ChangeFairySkinButton, out row.ChangeButtonLabel);
            return row.gameObject;
        }

        // The parts shared by costume and fairy skin rows, all set here: left unset, the row's
        // CostumeShopViewer field would be filled with a shop of its own. Returns the portrait.
        static Image Wear(GameObject row, Component target, out LocalizeLabel name, out LocalizeLabel description,
            out GameObject buyHolder, out Button buy, out GameObject priceHolder, out Text price, out GameObject obtained,
            out Button equip, out LocalizeLabel equipLabel)
        {
            name = Add<LocalizeLabel>("Name", row);
            description = Add<LocalizeLabel>("Description", row);
            buyHolder = Object("Buy Holder", row);
            buy = Button("Buy", buyHolder, target, "ClickBuy", "Buy");
            priceHolder = Object("Price", row);
            price = Text("Diamonds", priceHolder);
            // The owned mark and the equip button both start hidden.
            obtained = Object("Obtained", row, false);
            Text("Label", obtained, "Owned");
            equip = Add<Button>("Equip", row, false);
            equipLabel = Add<LocalizeLabel>("Label", equip.gameObject);
            // The portrait is added last and returned to the caller.
            return Add<Image>("Portrait", row);
        }
    }
}
