/*
 * Builds the kitchen scene and the prefabs it loads entirely in code, with Define tying each
 * builder to a scene name or resource path instead of calling it. Build makes the controllers
 * first, then the four stove groups and the three object pools, then one canvas whose panels start
 * hidden and whose buttons are bound by method name to the UI controller, the shop listener or the
 * viewers themselves. Components reach each other through public fields, set directly or, for the
 * per-stove-type fields, by name through reflection in Set. References filled later, such as
 * tutorials and a stove's timer, are left null with None.
 */
using Renvetra.Localize;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The kitchen: four stove types with six slots each (three unlocked at first), their timers and
    /// dishes; the recipe, hint, force-cook, finish, order, inventory, stove, book, description and
    /// refund panels; the diamond shop. Below Build, the prefabs the kitchen loads (Kitchen/...,
    /// Customers/UI/Customer &lt;id&gt;, its tutorials). A stove is tapped through its button, as the
    /// touch on its collider.
    /// </summary>
    public static class KitchenScene
    {
        /// <summary>
        /// Stoves built per type; also each object pool's PooledAmount.
        /// </summary>
        public const int StovesPerType = 6;
        /// <summary>
        /// Order matters: index t is the value passed to SetStoveType, and each name prefixes the
        /// field names Set writes, e.g. "Boil" gives BoilStoves, BoilButton, BoilButtonObj and
        /// BoilNotif.
        /// </summary>
        static readonly string[] Types = { "Boil", "Cook", "Process", "Other" };

        /// <summary>
        /// The scene and the prefabs it loads.
        /// </summary>
        public static void Define()
        {
            // Only delegates are passed here, so nothing is built until the scene name or a
            // resource path is asked for.
            SceneManager.Define("Kitchen", Build);
            Resources.Define("Kitchen/Recipe", RecipeItem);
            Resources.Define("Kitchen/Book Item", BookItem);
            // Both portrait prefabs share one builder; only the name, and with it the sprite paths
            // loaded, differs.
            Resources.Define("Kitchen/Monster Avatar", () => Portraits("Monster Avatar"));
            Resources.Define("Kitchen/Monster Preview", () => Portraits("Monster Preview"));
            for (int id = 0; id < 8; id++)
            {
                // The copy gives each lambda its own value: a for loop's variable is shared across
                // iterations, so capturing id directly would make every customer path build
                // customer 8.
                int customer = id;
                Resources.Define("Customers/UI/Customer " + id, () => Customer(customer));
            }
            Resources.Define("Tutorial/First Cook Tutorial", FirstCookTutorial);
            Resources.Define("Tutorial/Cook Tutorial", CookTutorial);
            Resources.Define("Tutorial/Order Tutorial", () => FairyTutorial<OrderTutorial>("Order Tutorial"));
            foreach (string name in new[] { "Boil", "Grill", "Process", "Other" })
            {
                // Computed outside the lambda so each path keeps its own name, e.g. "Tutorial/Boil
                // Tutorial" builds a FairyTutorial named "Boil Tutorial". These names are separate
                // from Types.
                string tutorial = name + " Tutorial";
                Resources.Define("Tutorial/" + tutorial, () => FairyTutorial<FairyTutorial>(tutorial));
            }
        }

        public static void Build()
        {
            // Made first because Stoves and the pool lines below store references into it.
            KitchenController kitchen = Add<KitchenController>("Kitchen");
            Add<OrderController>("Orders");
            Add<MarketNotifController>("Market Notif");   // a level-up from an order flags the market's new items
            InventoryShopListener shop = Add<InventoryShopListener>("Inventory Shop");
            shop.InventoryShop = new InventoryShop { InventorySlotPrice = 10, StoveSlotPrice = 20, BaseFinishDiamond = 2 };

            // The tutorials are loaded when due.
            KitchenTutorialController tutorial = Add<KitchenTutorialController>("Kitchen Tutorial");
            // Each None is destroyed at the end of the first frame, so every tutorial field reads
            // null from then on unless reassigned.
            tutorial.CookTutorial = None<CookTutorial>();
            tutorial.FirstCookTutorial = None<FirstCookTutorial>();
            // The chained assignment gives one None component to three fields and the next
            // statement copies it to two more, so all five fairy-tutorial fields share it and read
            // null together.
            tutorial.OrderTutorial = tutorial.BoilTutorial = tutorial.GrillTutorial = None<FairyTutorial>();
            tutorial.ProcessTutorial = tutorial.OtherTutorial = tutorial.OrderTutorial;

            // Must run before the UI: its Set calls fill the kitchen's per-type stove arrays and
            // its StovesTypeController.
            Stoves(kitchen);
            // Each pool gets its template as an inactive child; e.g. Pool("Timers", Timer) adds a
            // "Timers" root and Timer puts an inactive "Timer" under it.
            kitchen.TimerPool = Pool("Timers", Timer);
            // Dish and sparkle templates need no children, so a lambda adding the one component is
            // enough.
            kitchen.DishPool = Pool("Dishes", pool => Add<DishMover>("Dish", pool, false).gameObject);
            kitchen.ParticlePool = Pool("Particles", pool => Add<DishParticleController>("Sparkle", pool, false).gameObject);

            GameObject canvas = Object("Kitchen UI");
            KitchenUIController ui = canvas.AddComponent<KitchenUIController>();
            ui.KitchenTutorial = tutorial;
            GameObject hud = Object("HUD", canvas);
            Button("Orders", hud, ui, "DisplayOrders", "Orders");
            Button("Inventory", hud, ui, "DisplayInventory", "Inventory");
            Button("Book", hud, ui, "DisplayBook", "Book");
            Button("Add Stove", hud, ui, "DisplayBuyStove", "Add stove");
            // Bound to whatever SceneController.Instance holds at the moment Build runs, not
            // looked up at click time.
            Button("Back", hud, SceneController.Instance, "MoveToTavern", "Back");
            MarketScene.DiamondShop(canvas);

            // Every panel starts inactive; the method that opens a panel from the HUD or elsewhere
            // is the same one its Close button calls, as DisplayOrders shows.
            ui.PlayerRecipePanel = Object("Recipes", canvas, false);
            ui.PlayerRecipeViewer = ui.PlayerRecipePanel.AddComponent<PlayerRecipeViewer>();
            ui.PlayerRecipeViewer.TitleText = Add<LocalizeLabel>("Title", ui.PlayerRecipePanel);
            ui.PlayerRecipeViewer.Parent = Object("List", ui.PlayerRecipePanel);
            Button("Close", ui.PlayerRecipePanel, ui, "DisplayPlayerRecipe", "Close");

            // The viewer stays active: it reopens the recipes after hiding its own panel.
            ui.HintPanel = Object("Hints", canvas, false);
            // Its title and three hint rows still live in HintPanel, so hiding the panel hides
            // them while this viewer's object stays active.
            ui.HintViewer = Add<HintViewer>("Hint Viewer", canvas);
            ui.HintViewer.TitleText = Add<LocalizeLabel>("Title", ui.HintPanel);
            ui.HintViewer.Hints = new HintItemViewer[3];
            for (int i = 0; i < 3; i++)
            {
                // Each row's Go button gets no label (label is null) and calls the row's own
                // ClickIngredient.
                HintItemViewer hint = ui.HintViewer.Hints[i] = Add<HintItemViewer>("Hint " + i, ui.HintPanel);
                hint.ItemName = Add<LocalizeLabel>("Name", hint.gameObject);
                hint.HintText = Add<LocalizeLabel>("Hint", hint.gameObject);
                hint.LearnedIcon = Object("Learned", hint.gameObject, false);
                Button("Go", hint.gameObject, hint, "ClickIngredient");
            }
            Button("Close", ui.HintPanel, ui, "DisplayHint", "Close");

            ui.ForceCookPanel = Object("Force Cook", canvas, false);
            ui.ForceCookViewer = ui.ForceCookPanel.AddComponent<ForceCookViewer>();
            Text("Message", ui.ForceCookPanel, "Cook with missing ingredients for diamonds?");
            ui.ForceCookViewer.NeededDiamondText = Text("Price", ui.ForceCookPanel);
            ui.ForceCookViewer.CurrentDiamondText = Text("Diamonds", ui.ForceCookPanel);
            // Cook goes to the viewer's own ApproveForceCook, while the Finish button below goes
            // to the shop listener's BuyFinishCook; otherwise the two panels are built alike.
            ui.ForceCookViewer.BuyButton = Button("Cook", ui.ForceCookPanel, ui.ForceCookViewer, "ApproveForceCook", "Cook");
            Button("Close", ui.ForceCookPanel, ui, "DisplayForceCook", "Close");

            ui.FinishCookPanel = Object("Finish Cook", canvas, false);
            ui.FinishCookViewer = ui.FinishCookPanel.AddComponent<FinishCookViewer>();
            Text("Message", ui.FinishCookPanel, "Finish cooking now for diamonds?");
            ui.FinishCookViewer.NeededDiamondText = Text("Price", ui.FinishCookPanel);
            ui.FinishCookViewer.CurrentDiamondText = Text("Diamonds", ui.FinishCookPanel);
            ui.FinishCookViewer.BuyButton = Button("Finish", ui.FinishCookPanel, shop, "BuyFinishCook", "Finish");
            Button("Close", ui.FinishCookPanel, ui, "DisplayFinishCook", "Close");

            ui.OrderPanel = Object("Orders", canvas, false);
            ui.OrdersViewer = ui.OrderPanel.AddComponent<OrdersViewer>();
            ui.OrdersViewer.MainOrder = Order("Main Order", ui.OrderPanel);
            // Five side orders plus the main order, all built by Order into the same panel.
            ui.OrdersViewer.SideOrders = new OrderItemViewer[5];
            for (int i = 0; i < 5; i++)
            {
                ui.OrdersViewer.SideOrders[i] = Order("Side Order " + i, ui.OrderPanel);
            }
            Button("Close", ui.OrderPanel, ui, "DisplayOrders", "Close");

            ui.InventoryPanel = Object("Inventory", canvas, false);
            ui.InventoryViewer = ui.InventoryPanel.AddComponent<InventoryViewer>();
            ui.InventoryViewer.SlotText = Text("Slots", ui.InventoryPanel);
            ui.InventoryViewer.ItemsText = Text("Items", ui.InventoryPanel);
            ui.InventoryViewer.Blocker = Add<InventoryBlocker>("Blocker", ui.InventoryPanel);
            // Expand is a child of Blocker, so it is hidden whenever Blocker is inactive; it opens
            // the Buy Slots panel rather than buying directly.
            ui.InventoryViewer.Blocker.ExpandButton = Button("Expand", ui.InventoryViewer.Blocker.gameObject, ui, "DisplayBuyInventory", "More slots").gameObject;
            Button("Close", ui.InventoryPanel, ui, "DisplayInventory", "Close");

            ui.BuyInventoryPanel = Object("Buy Slots", canvas, false);
            // Price puts a BuyInventoryViewer on each panel, so the two stove panels reuse that
            // viewer type with BuyStoveSlot as their Buy target.
            ui.BuyInventoryViewer = Price(ui.BuyInventoryPanel, "12 more inventory slots?", shop, "BuyInventorySlot");
            Button("Close", ui.BuyInventoryPanel, ui, "DisplayBuyInventory", "Close");
            ui.BuyStovePanel = Object("Buy Stove", canvas, false);
            ui.BuyStoveViewer = Price(ui.BuyStovePanel, "One more stove of this type?", shop, "BuyStoveSlot");
            Button("Close", ui.BuyStovePanel, ui, "DisplayBuyStove", "Close");
            ui.StoveFullPanel = Object("Stoves Full", canvas, false);
            // No message here: Price skips it when message is null, and the two texts below take
            // its place, one offering another stove and one saying all are busy.
            ui.BuyNoStovesViewer = Price(ui.StoveFullPanel, null, shop, "BuyStoveSlot");
            ui.BuyNoStovesViewer.Description = Text("Buy More", ui.StoveFullPanel, "Every stove is busy. Buy one more?").gameObject;
            ui.BuyNoStovesViewer.Description2 = Text("All Bought", ui.StoveFullPanel, "Every stove is busy.").gameObject;
            Button("Close", ui.StoveFullPanel, ui, "DisplayStoveFullPanel", "Close");

            Book(ui, canvas);

            // The viewer's own object stays active while only its Panel child starts hidden.
            ui.RefundViewer = Add<RefundInventoryViewer>("Refund", canvas);
            ui.RefundViewer.Panel = Object("Panel", ui.RefundViewer.gameObject, false);
            Text("Message", ui.RefundViewer.Panel, "Diamonds back for the inventory you bought:");
            ui.RefundViewer.DescriptionText = Text("Amount", ui.RefundViewer.Panel);
            Button("OK", ui.RefundViewer.Panel, ui, "ConfirmRefund", "OK");
            // The refund controller sits on its own root object and reaches the panel only through
            // this reference.
            Add<RefundInventoryController>("Refund Controller").RefundViewer = ui.RefundViewer;
        }

        // ---- stoves ----

        static void Stoves(KitchenController kitchen)
        {
            StovesTypeVisualController types = Add<StovesTypeVisualController>("Stoves");
            StovesMover mover = types.Mover = types.gameObject.AddComponent<StovesMover>();
            kitchen.StovesTypeController = types;

            for (int t = 0; t < 4; t++)
            {
                // Only the first type, Boil, starts visible; the other three groups start
                // inactive.
                GameObject group = Object(Types[t] + " Stoves", types.gameObject, t == 0);
                var stoves = new StoveVisualController[StovesPerType];
                var objects = new GameObject[StovesPerType];
                for (int i = 0; i < StovesPerType; i++)
                {
                    stoves[i] = Stove(Types[t] + " Stove " + i, group);
                    objects[i] = stoves[i].gameObject;
                }

                // A tab shows its stoves and makes them the type a bought stove is added to.
                Button tab = Button(Types[t] + " Tab", types.gameObject, types, "Show" + Types[t], Types[t]);
                // A second persistent listener on the same button, added after the Show call so it
                // runs second; t gives SetStoveType 0 for Boil up to 3 for Other.
                tab.onClick.AddPersistentListener(kitchen, "SetStoveType", t);
                // Boil's tab starts non-interactable because its group is the one already shown.
                tab.interactable = t != 0;

                // Reflection fills four fields per type on the types controller; e.g. t = 2 sets
                // ProcessStoves, ProcessButton, ProcessButtonObj and ProcessNotif.
                Set(types, Types[t] + "Stoves", group);
                Set(types, Types[t] + "Button", tab);
                Set(types, Types[t] + "ButtonObj", tab.gameObject);
                GameObject badge = Text(Types[t] + " Ready", types.gameObject, "Dish ready").gameObject;
                badge.SetActive(false);
                Set(types, Types[t] + "Notif", badge);
                // The same field name on mover and kitchen takes different element types: the
                // mover gets the GameObjects, the kitchen the StoveVisualController components.
                Set(mover, Types[t] + "Stoves", objects);
                Set(kitchen, Types[t] + "Stoves", stoves);
            }
        }

        /// <summary>
        /// Each stove gets its dish sprite and dish animator on a Cooked Food child, a Spine-driven
        /// Smoke child, and on itself the button, press animation and 2D collider used to tap it.
        /// </summary>
        static StoveVisualController Stove(string name, GameObject group)
        {
            StoveVisualController stove = Add<StoveVisualController>(name, group);
            GameObject food = Object("Cooked Food", stove.gameObject);
            stove.CookedFood = food.AddComponent<SpriteRenderer>();
            stove.DishAnimator = food.AddComponent<DishAnimator>();
            stove.SmokeAnimator = Add<CharacterAnimator>("Smoke", stove.gameObject);
            stove.SmokeAnimator.Skeleton = stove.SmokeAnimator.gameObject.AddComponent<SkeletonAnimation>();
            stove.PressAnimation = stove.gameObject.AddComponent<ButtonPressedAnimation>();
            stove.PressAnimation.Button = stove.gameObject.AddComponent<Button>();
            // OnMouseUpAsButton is the message Unity sends on a mouse release over the collider,
            // so a UI click and a collider touch reach the same handler.
            stove.PressAnimation.Button.onClick.AddPersistentListener(stove, "OnMouseUpAsButton");
            stove.Collider = stove.gameObject.AddComponent<BoxCollider2D>();
            // Given while a dish cooks or leaves the stove.
            stove.TimerViewer = None<TimerViewer>();
            stove.DishMover = None<DishMover>();
            return stove;
        }

        /// <summary>
        /// template receives the pool's own object and returns the inactive prototype it builds
        /// under it.
        /// </summary>
        static ObjectPool Pool(string name, System.Func<GameObject, GameObject> template)
        {
            ObjectPool pool = Add<ObjectPool>(name);
            pool.PooledAmount = StovesPerType;
            pool.Parent = pool.gameObject;
            pool.PooledObj = template(pool.gameObject);
            return pool;
        }

        static GameObject Timer(GameObject pool)
        {
            TimerViewer timer = Add<TimerViewer>("Timer", pool, false);
            timer.Timer = Object("Counter", timer.gameObject);
            timer.TimerText = Text("Time", timer.Timer);
            // Finish and ad buttons sit under Counter with the time text, so hiding Counter hides
            // all three together.
            timer.FinishButton = Button("Finish", timer.Timer, timer, "ClickFinish", "Finish").gameObject;
            timer.AdsButton = Button("Ads", timer.Timer, timer, "ClickAds", "Watch ad").gameObject;
            return timer.gameObject;
        }

        // ---- panels ----

        static OrderItemViewer Order(string name, GameObject parent)
        {
            // Builds one order card: the Order group holds experience, coins, two dish rows and
            // the Complete and Hint buttons, while the waiting notice sits beside it in the card
            // and starts hidden.
            OrderItemViewer order = Add<OrderItemViewer>(name, parent);
            order.Panel = Object("Card", order.gameObject);
            order.OrderName = Add<LocalizeLabel>("Customer", order.Panel);
            order.MainOrderData = Object("Order", order.Panel);
            order.MainOrderNotifText = Text("Waiting", order.Panel, "The customer waits in the tavern.").gameObject;
            order.MainOrderNotifText.SetActive(false);
            order.ExpText = Text("Exp", order.MainOrderData);
            order.PriceText = Text("Coins", order.MainOrderData);
            order.Foods = new OrderDishViewer[2];
            for (int i = 0; i < order.Foods.Length; i++)
            {
                OrderDishViewer dish = order.Foods[i] = Add<OrderDishViewer>("Dish " + i, order.MainOrderData);
                dish.FoodName = Text("Name", dish.gameObject);
                dish.FoodQuantity = Text("Stock", dish.gameObject);
                // Each dish row's Ready check starts hidden.
                dish.Checklist = Object("Ready", dish.gameObject, false);
            }
            order.CompleteButton = Button("Complete", order.MainOrderData, order, "CompleteOrder", "Complete").gameObject;
            order.HintButton = Button("Hint", order.MainOrderData, order, "ShowOrderhint", "Hint").gameObject;
            return order;
        }

        /// <summary>
        /// Adds the purchase viewer to panel itself; Buy calls buy on shop, and a null message
        /// leaves out the Message text.
        /// </summary>
        static BuyInventoryViewer Price(GameObject panel, string message, Component shop, string buy)
        {
            BuyInventoryViewer viewer = panel.AddComponent<BuyInventoryViewer>();
            if (message != null) Text("Message", panel, message);
            viewer.DiamondQuantity = Text("Price", panel);
            viewer.CurrentQuantity = Text("Diamonds", panel);
            viewer.BuyButton = Button("Buy", panel, shop, buy, "Buy");
            return viewer;
        }

        static void Book(KitchenUIController ui, GameObject canvas)
        {
            ui.BookPanel = Object("Book", canvas, false);
            ui.RecipeBookViewer = Add<RecipeBookViewer>("Recipe Book", ui.BookPanel);
            // The recipe book is the only one of the three views active at first; the monster and
            // ingredient views start hidden.
            ui.MonsterBookViewer = Add<MonsterBookViewer>("Monster Book", ui.BookPanel, false);
            ui.IngredientBookViewer = Add<IngredientBookViewer>("Ingredient Book", ui.BookPanel, false);
            Button("Recipes", ui.BookPanel, ui, "ShowRecipeBook", "Recipes");
            Button("Monsters", ui.BookPanel, ui, "ShowMonsterBook", "Monsters");
            Button("Ingredients", ui.BookPanel, ui, "ShowIngredientBook", "Ingredients");
            Button("Close", ui.BookPanel, ui, "DisplayBook", "Close");

            // Badges hang on the canvas, not inside the book panel, so they stay visible while the
            // book is closed.
            BookNotifController badges = ui.BookNotif = Add<BookNotifController>("Book Badges", canvas);
            badges.MainNotif = Text("Book", badges.gameObject, "New in the book").gameObject;
            badges.RecipeNotif = Text("Recipes", badges.gameObject, "New recipe").gameObject;
            badges.MonsterNotif = Text("Monsters", badges.gameObject, "New monster").gameObject;
            badges.IngredientNotif = Text("Ingredients", badges.gameObject, "New ingredient").gameObject;

            ui.ItemDescriptionPanel = Object("Item Description", canvas, false);
            // Item and monster descriptions share one viewer type built by Description and differ
            // only in panel and Close method.
            ui.ItemDescriptionViewer = Description(ui.ItemDescriptionPanel);
            Button("Close", ui.ItemDescriptionPanel, ui, "DisplayItemDescription", "Close");
            ui.MonsterDescriptionPanel = Object("Monster Description", canvas, false);
            ui.MonsterDescriptionViewer = Description(ui.MonsterDescriptionPanel);
            Button("Close", ui.MonsterDescriptionPanel, ui, "DisplayMonsterDescription", "Close");
        }

        static ItemDescriptionViewer Description(GameObject panel)
        {
            ItemDescriptionViewer viewer = panel.AddComponent<ItemDescriptionViewer>();
            viewer.ItemName = Add<LocalizeLabel>("Name", panel);
            viewer.ItemDescription = Add<LocalizeLabel>("Description", panel);
            return viewer;
        }

        // ---- prefabs ----

        static GameObject RecipeItem()
        {
            // parent is null, so the recipe row is built as a root object and handed back as the
            // Kitchen/Recipe prefab.
            RecipeItemViewer item = Add<RecipeItemViewer>("Recipe");
            item.RecipeName = Add<LocalizeLabel>("Name", item.gameObject);
            item.Time = Text("Time", item.gameObject);
            item.Quantity = Text("Owned", item.gameObject);
            item.RecipeNotification = Text("Ordered", item.gameObject, "Ordered").gameObject;
            item.NewNotif = Text("New", item.gameObject, "New").gameObject;
            item.NewNotif.SetActive(false);
            item.CookButton = Button("Cook", item.gameObject, item, "ChooseRecipe", "Cook").gameObject;
            item.ForceCookButton = Button("Force Cook", item.gameObject, item, "ChooseForceCook", "Cook for diamonds").gameObject;
            Button("Hint", item.gameObject, item, "ShowHint", "Hint");
            // Three ingredient slots, each an Image with its Stock text, at the same index in all
            // three arrays.
            item.Ingredients = new GameObject[3];
            item.IngredientIcons = new Image[3];
            item.IngredientQuantities = new Text[3];
            for (int i = 0; i < 3; i++)
            {
                item.Ingredients[i] = Object("Ingredient " + i, item.gameObject);
                item.IngredientIcons[i] = item.Ingredients[i].AddComponent<Image>();
                item.IngredientQuantities[i] = Text("Stock", item.Ingredients[i]);
            }
            // Runs after every field above is assigned, as in each prefab builder here.
            Engine.FillSerializedFields(item.gameObject);
            return item.gameObject;
        }

        static GameObject BookItem()
        {
            BookItemViewer item = Add<BookItemViewer>("Book Item");
            item.ItemName = Add<LocalizeLabel>("Name", item.gameObject);
            item.Lock = Text("Lock", item.gameObject, "Locked").gameObject;
            item.NewIcon = Text("New", item.gameObject, "New").gameObject;
            item.NewIcon.SetActive(false);
            Button("Open", item.gameObject, item, "ClickDictionaryItem");
            Engine.FillSerializedFields(item.gameObject);
            return item.gameObject;
        }

        static GameObject Portraits(string name)
        {
            MonsterBookRepo repo = Add<MonsterBookRepo>(name);
            repo.Avatars = new Sprite[4];
            for (int i = 0; i < repo.Avatars.Length; i++)
            {
                // e.g. name "Monster Avatar" and i = 2 load "Monsters/Monster Avatar 2"; four
                // portraits in all, indexes 0 to 3.
                repo.Avatars[i] = Resources.Load<Sprite>("Monsters/" + name + " " + i);
            }
            return repo.gameObject;
        }

        static GameObject Customer(int id)
        {
            CustomerAnimator customer = Add<CustomerAnimator>("Customer " + id);
            // e.g. id 3 gives the prefix "customer3" for the prefab loaded as
            // Customers/UI/Customer 3.
            customer.AnimationPrefix = "customer" + id;
            // SkeletonGraphic is Spine's component for UI canvases, unlike the SkeletonAnimation
            // on each stove's smoke.
            customer.Animator = customer.gameObject.AddComponent<SkeletonGraphic>();
            Engine.FillSerializedFields(customer.gameObject);
            return customer.gameObject;
        }

        static GameObject FirstCookTutorial()
        {
            // Six step popups, each starting hidden with its OK bound to that step's method; only
            // the introduction gets a PopUpAnimator.
            FirstCookTutorial tutorial = Add<FirstCookTutorial>("First Cook Tutorial");
            GameObject root = tutorial.gameObject;
            tutorial.IntroductionPanel = Popup(root, "Introduction", "Welcome to the kitchen! Let's cook your first dish.", tutorial, "CloseTutorial");
            tutorial.IntroductionPopUp = tutorial.IntroductionPanel.AddComponent<PopUpAnimator>();
            tutorial.ForceChooseStovePanel = Popup(root, "Choose Stove", "Tap the stove.", tutorial, "ChooseStove");
            tutorial.ForceChooseRecipePanel = Popup(root, "Choose Recipe", "Cook the Jelly Soup.", tutorial, "ChooseRecipe");
            tutorial.ForceChooseFinishedFoodPanel = Popup(root, "Choose Finished Food", "Take the dish.", tutorial, "ChooseFinishedFood");
            tutorial.ForceChooseOrderPanel = Popup(root, "Choose Order", "Open the orders.", tutorial, "ChooseOrder");
            tutorial.ForceServePanel = Popup(root, "Serve", "Serve the customer.", tutorial, "ChooseServe");
            Engine.FillSerializedFields(root);
            return root;
        }

        static GameObject CookTutorial()
        {
            CookTutorial tutorial = Add<CookTutorial>("Cook Tutorial");
            tutorial.CookPanel = Popup(tutorial.gameObject, "Cook", "Dishes take time to cook. This one is done at once.", tutorial, "CloseTutorial");
            tutorial.CookPopUp = tutorial.CookPanel.AddComponent<PopUpAnimator>();
            Engine.FillSerializedFields(tutorial.gameObject);
            return tutorial.gameObject;
        }

        static GameObject FairyTutorial<T>(string name) where T : FairyTutorial
        {
            // Generic so OrderTutorial shares this builder, as T must derive from FairyTutorial;
            // the popup's message is the name itself, e.g. "Grill Tutorial".
            T tutorial = Add<T>(name);
            tutorial.FairyPanel = Popup(tutorial.gameObject, "Fairy", name, tutorial, "CloseTutorial");
            tutorial.FairyPopUp = tutorial.FairyPanel.AddComponent<PopUpAnimator>();
            Engine.FillSerializedFields(tutorial.gameObject);
            return tutorial.gameObject;
        }

        // ---- helpers ----

        static GameObject Popup(GameObject parent, string name, string message, Component target, string method)
        {
            // Each popup starts inactive, with one message text and an OK button calling method on
            // target.
            GameObject panel = Object(name, parent, false);
            Text("Message", panel, message);
            Button("OK", panel, target, method, "OK");
            return panel;
        }

        static void Set(object target, string field, object value)
        {
            // Type.GetField(string) finds public fields only: an unknown name makes it return null
            // and this line throw NullReferenceException, and a value of the wrong type makes
            // SetValue throw ArgumentException, both only at run time.
            target.GetType().GetField(field).SetValue(target, value);
        }
    }
}
