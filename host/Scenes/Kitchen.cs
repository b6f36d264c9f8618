// The Kitchen scene: four stove types with their slots, timers, dishes and type tabs; the recipe, hint,
// force-cook, finish, order, inventory, stove, book, description and refund panels; the diamond shop; and the
// prefabs the kitchen loads (Kitchen/Recipe, Kitchen/Book Item, Kitchen/Monster Avatar and Preview,
// Customers/UI/Customer <id>, Tutorial/<kitchen tutorials>).
using Renvetra.Localize;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class KitchenScene
{
    /// <summary>Stove slots of each type; the kitchen starts with 3 of them unlocked.</summary>
    public const int StovesPerType = 6;
    public const int SideOrders = 5;

    static readonly string[] TypeNames = { "Boil", "Cook", "Process", "Other" };

    public static void Define()
    {
        SceneManager.Define("Kitchen", Build);

        Resources.Define("Kitchen/Recipe", RecipeItem);
        Resources.Define("Kitchen/Book Item", BookItem);
        Resources.Define("Kitchen/Monster Avatar", () => Portraits("Monster Avatar"));
        Resources.Define("Kitchen/Monster Preview", () => Portraits("Monster Preview"));
        for (int id = 0; id < 8; id++)
        {
            int customer = id;
            Resources.Define("Customers/UI/Customer " + id, () => Customer(customer));
        }
        Resources.Define("Tutorial/First Cook Tutorial", FirstCookTutorial);
        Resources.Define("Tutorial/Cook Tutorial", CookTutorial);
        Resources.Define("Tutorial/Order Tutorial", () => FairyTutorial<OrderTutorial>("Order Tutorial"));
        foreach (string name in new[] { "Boil", "Grill", "Process", "Other" })
        {
            string tutorial = name + " Tutorial";
            Resources.Define("Tutorial/" + tutorial, () => FairyTutorial<FairyTutorial>(tutorial));
        }
    }

    static void Build()
    {
        var kitchen = new GameObject("Kitchen").AddComponent<KitchenController>();
        new GameObject("Orders").AddComponent<OrderController>();
        var shop = new GameObject("Inventory Shop").AddComponent<InventoryShopListener>();
        shop.InventoryShop = new InventoryShop { InventorySlotPrice = 10, StoveSlotPrice = 20, BaseFinishDiamond = 2 };
        var tutorial = new GameObject("Kitchen Tutorial").AddComponent<KitchenTutorialController>();
        // The tutorials are loaded when due.
        tutorial.CookTutorial = None<CookTutorial>();
        tutorial.FirstCookTutorial = None<FirstCookTutorial>();
        tutorial.OrderTutorial = tutorial.BoilTutorial = tutorial.GrillTutorial = None<FairyTutorial>();
        tutorial.ProcessTutorial = tutorial.OtherTutorial = tutorial.OrderTutorial;
        var diamonds = new GameObject("Diamond Shop").AddComponent<DiamondShop>();
        diamonds.ShopPanel = Panel(diamonds.gameObject, "Shop Panel");

        BuildStoves(kitchen);
        kitchen.TimerPool = Pool("Timer Pool", Timer);
        kitchen.DishPool = Pool("Dish Pool", Dish);
        kitchen.ParticlePool = Pool("Particle Pool", Particle);

        var ui = new GameObject("Kitchen UI").AddComponent<KitchenUIController>();
        ui.KitchenTutorial = tutorial;
        GameObject root = ui.gameObject;

        ui.PlayerRecipePanel = Panel(root, "Recipe Panel");
        ui.PlayerRecipeViewer = Add<PlayerRecipeViewer>(ui.PlayerRecipePanel, "Recipes");
        ui.PlayerRecipeViewer.TitleText = Add<LocalizeLabel>(ui.PlayerRecipeViewer.gameObject, "Title");

        ui.HintPanel = Panel(root, "Hint Panel");
        ui.HintViewer = Add<HintViewer>(ui.HintPanel, "Hints");
        ui.HintViewer.TitleText = Add<LocalizeLabel>(ui.HintPanel, "Title");
        ui.HintViewer.Hints = new HintItemViewer[3];
        for (int i = 0; i < 3; i++)
        {
            var hint = Add<HintItemViewer>(ui.HintViewer.gameObject, "Hint " + i);
            hint.ItemName = Add<LocalizeLabel>(hint.gameObject, "Name");
            hint.HintText = Add<LocalizeLabel>(hint.gameObject, "Hint");
            hint.LearnedIcon = Child(hint.gameObject, "Learned", false);
            ui.HintViewer.Hints[i] = hint;
        }

        ui.ForceCookPanel = Panel(root, "Force Cook Panel");
        ui.ForceCookViewer = Add<ForceCookViewer>(ui.ForceCookPanel, "Force Cook");
        ui.FinishCookPanel = Panel(root, "Finish Cook Panel");
        ui.FinishCookViewer = Add<FinishCookViewer>(ui.FinishCookPanel, "Finish Cook");

        ui.OrderPanel = Panel(root, "Order Panel");
        ui.OrdersViewer = Add<OrdersViewer>(ui.OrderPanel, "Orders");
        ui.OrdersViewer.MainOrder = Order(ui.OrdersViewer.gameObject, "Main Order", true);
        ui.OrdersViewer.SideOrders = new OrderItemViewer[SideOrders];
        for (int i = 0; i < SideOrders; i++)
        {
            ui.OrdersViewer.SideOrders[i] = Order(ui.OrdersViewer.gameObject, "Side Order " + i, false);
        }

        ui.InventoryPanel = Panel(root, "Inventory Panel");
        ui.InventoryViewer = Add<InventoryViewer>(ui.InventoryPanel, "Inventory");
        ui.InventoryViewer.Blocker = Add<InventoryBlocker>(ui.InventoryViewer.gameObject, "Blocker");
        ui.BuyInventoryPanel = Panel(root, "Buy Inventory Panel");
        ui.BuyInventoryViewer = Add<BuyInventoryViewer>(ui.BuyInventoryPanel, "Buy Inventory");
        ui.BuyStovePanel = Panel(root, "Buy Stove Panel");
        ui.BuyStoveViewer = Add<BuyInventoryViewer>(ui.BuyStovePanel, "Buy Stove");
        ui.StoveFullPanel = Panel(root, "Stove Full Panel");
        ui.BuyNoStovesViewer = Add<BuyInventoryViewer>(ui.StoveFullPanel, "Stoves Full");
        ui.BuyNoStovesViewer.Description = Child(ui.BuyNoStovesViewer.gameObject, "Buy More", false);
        ui.BuyNoStovesViewer.Description2 = Child(ui.BuyNoStovesViewer.gameObject, "All Bought", false);

        ui.BookPanel = Panel(root, "Book Panel");
        ui.RecipeBookViewer = Add<RecipeBookViewer>(ui.BookPanel, "Recipe Book");
        ui.MonsterBookViewer = Add<MonsterBookViewer>(ui.BookPanel, "Monster Book", false);
        ui.IngredientBookViewer = Add<IngredientBookViewer>(ui.BookPanel, "Ingredient Book", false);
        ui.BookNotif = Add<BookNotifController>(root, "Book Badges");
        foreach (string badge in new[] { "MainNotif", "RecipeNotif", "MonsterNotif", "IngredientNotif" })
        {
            typeof(BookNotifController).GetField(badge).SetValue(ui.BookNotif, Child(ui.BookNotif.gameObject, badge, false));
        }
        ui.ItemDescriptionPanel = Panel(root, "Item Description Panel");
        ui.ItemDescriptionViewer = Description(ui.ItemDescriptionPanel);
        ui.MonsterDescriptionPanel = Panel(root, "Monster Description Panel");
        ui.MonsterDescriptionViewer = Description(ui.MonsterDescriptionPanel);

        var refund = new GameObject("Refund").AddComponent<RefundInventoryController>();
        refund.RefundViewer = ui.RefundViewer = Add<RefundInventoryViewer>(root, "Refund");
        ui.RefundViewer.Panel = Panel(ui.RefundViewer.gameObject, "Refund Panel");
    }

    // ---- stoves ----

    static void BuildStoves(KitchenController kitchen)
    {
        var types = new GameObject("Stoves").AddComponent<StovesTypeVisualController>();
        var mover = types.gameObject.AddComponent<StovesMover>();
        types.Mover = mover;
        kitchen.StovesTypeController = types;

        for (int t = 0; t < 4; t++)
        {
            GameObject group = Child(types.gameObject, TypeNames[t] + " Stoves", t == 0);
            var stoves = new StoveVisualController[StovesPerType];
            var objects = new GameObject[StovesPerType];
            for (int i = 0; i < StovesPerType; i++)
            {
                stoves[i] = Stove(group, TypeNames[t] + " Stove " + i);
                objects[i] = stoves[i].gameObject;
            }

            var tab = Add<Button>(types.gameObject, TypeNames[t] + " Tab");
            tab.onClick.AddPersistentListener(types, "Show" + TypeNames[t]);
            tab.onClick.AddPersistentListener(kitchen, "SetStoveType", t);
            GameObject badge = Child(types.gameObject, TypeNames[t] + " Badge", false);

            string field = TypeNames[t];
            typeof(StovesTypeVisualController).GetField(field + "Stoves").SetValue(types, group);
            typeof(StovesTypeVisualController).GetField(field + "Button").SetValue(types, tab);
            typeof(StovesTypeVisualController).GetField(field + "ButtonObj").SetValue(types, tab.gameObject);
            typeof(StovesTypeVisualController).GetField(field + "Notif").SetValue(types, badge);
            typeof(StovesMover).GetField(field + "Stoves").SetValue(mover, objects);
            typeof(KitchenController).GetField(field + "Stoves").SetValue(kitchen, stoves);
        }
        types.BoilButton.interactable = false;
    }

    static StoveVisualController Stove(GameObject group, string name)
    {
        var stove = Add<StoveVisualController>(group, name);
        var food = Child(stove.gameObject, "Cooked Food");
        stove.CookedFood = food.AddComponent<SpriteRenderer>();
        stove.DishAnimator = food.AddComponent<DishAnimator>();
        stove.SmokeAnimator = Add<CharacterAnimator>(stove.gameObject, "Smoke");
        stove.SmokeAnimator.Skeleton = stove.SmokeAnimator.gameObject.AddComponent<SkeletonAnimation>();
        stove.PressAnimation = stove.gameObject.AddComponent<ButtonPressedAnimation>();
        stove.PressAnimation.Button = stove.gameObject.AddComponent<Button>();
        stove.Collider = stove.gameObject.AddComponent<BoxCollider2D>();
        // Given while a dish cooks or leaves the stove.
        stove.TimerViewer = None<TimerViewer>();
        stove.DishMover = None<DishMover>();
        return stove;
    }

    static ObjectPool Pool(string name, System.Func<GameObject, GameObject> template)
    {
        var pool = new GameObject(name).AddComponent<ObjectPool>();
        pool.PooledAmount = StovesPerType;
        pool.Parent = pool.gameObject;
        pool.PooledObj = template(pool.gameObject);
        return pool;
    }

    static GameObject Timer(GameObject parent)
    {
        var timer = Add<TimerViewer>(parent, "Timer", false);
        timer.Timer = Child(timer.gameObject, "Counter");
        timer.TimerText = Add<Text>(timer.Timer, "Time");
        timer.FinishButton = Add<Button>(timer.Timer, "Finish").gameObject;
        timer.FinishButton.GetComponent<Button>().onClick.AddPersistentListener(timer, "ClickFinish");
        timer.AdsButton = Add<Button>(timer.Timer, "Ads", false).gameObject;
        timer.AdsButton.GetComponent<Button>().onClick.AddPersistentListener(timer, "ClickAds");
        return timer.gameObject;
    }

    static GameObject Dish(GameObject parent)
    {
        var dish = Add<DishMover>(parent, "Dish", false);
        dish.DishIcon = dish.gameObject.AddComponent<Image>();
        return dish.gameObject;
    }

    static GameObject Particle(GameObject parent)
    {
        var particle = Add<DishParticleController>(parent, "Dish Particle", false);
        particle.Particle = particle.gameObject.AddComponent<ParticleSystem>();
        return particle.gameObject;
    }

    // ---- panels ----

    static OrderItemViewer Order(GameObject parent, string name, bool isMain)
    {
        var order = Add<OrderItemViewer>(parent, name);
        order.IsMainOrder = isMain;
        order.OrderName = Add<LocalizeLabel>(order.gameObject, "Customer");
        order.Panel = Child(order.gameObject, "Card");
        order.MainOrderData = Child(order.Panel, "Order");
        order.MainOrderNotifText = Add<Text>(order.Panel, "Waiting", false).gameObject;
        order.MainOrderNotifText.GetComponent<Text>().text = "Waiting for the tavern";
        order.ExpText = Add<Text>(order.MainOrderData, "Exp");
        order.PriceText = Add<Text>(order.MainOrderData, "Price");
        order.Foods = new OrderDishViewer[2];
        for (int i = 0; i < order.Foods.Length; i++)
        {
            order.Foods[i] = Add<OrderDishViewer>(order.MainOrderData, "Dish " + i);
            order.Foods[i].Checklist = Child(order.Foods[i].gameObject, "Ready", false);
        }
        order.CompleteButton = Add<Button>(order.MainOrderData, "Complete", false).gameObject;
        order.CompleteButton.GetComponent<Button>().onClick.AddPersistentListener(order, "CompleteOrder");
        order.HintButton = Add<Button>(order.MainOrderData, "Hint").gameObject;
        order.HintButton.GetComponent<Button>().onClick.AddPersistentListener(order, "ShowOrderhint");
        return order;
    }

    static ItemDescriptionViewer Description(GameObject panel)
    {
        var viewer = Add<ItemDescriptionViewer>(panel, "Description");
        viewer.ItemName = Add<LocalizeLabel>(viewer.gameObject, "Name");
        viewer.ItemDescription = Add<LocalizeLabel>(viewer.gameObject, "Text");
        return viewer;
    }

    // ---- prefabs ----

    static GameObject RecipeItem()
    {
        var item = new GameObject("Recipe").AddComponent<RecipeItemViewer>();
        item.RecipeName = Add<LocalizeLabel>(item.gameObject, "Name");
        item.Time = Add<Text>(item.gameObject, "Time");
        item.Quantity = Add<Text>(item.gameObject, "Owned");
        item.RecipeNotification = Child(item.gameObject, "Ordered", false);
        item.NewNotif = Child(item.gameObject, "New", false);
        item.CookButton = Add<Button>(item.gameObject, "Cook").gameObject;
        item.CookButton.GetComponent<Button>().onClick.AddPersistentListener(item, "ChooseRecipe");
        item.ForceCookButton = Add<Button>(item.gameObject, "Force Cook", false).gameObject;
        item.ForceCookButton.GetComponent<Button>().onClick.AddPersistentListener(item, "ChooseForceCook");
        item.Ingredients = new GameObject[3];
        item.IngredientIcons = new Image[3];
        item.IngredientQuantities = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            item.Ingredients[i] = Child(item.gameObject, "Ingredient " + i);
            item.IngredientIcons[i] = item.Ingredients[i].AddComponent<Image>();
            item.IngredientQuantities[i] = Add<Text>(item.Ingredients[i], "Stock");
        }
        Engine.FillSerializedFields(item.gameObject);
        return item.gameObject;
    }

    static GameObject BookItem()
    {
        var item = new GameObject("Book Item").AddComponent<BookItemViewer>();
        item.Lock = Child(item.gameObject, "Lock", false);
        item.NewIcon = Child(item.gameObject, "New", false);
        Engine.FillSerializedFields(item.gameObject);
        return item.gameObject;
    }

    static GameObject Portraits(string name)
    {
        var repo = new GameObject(name).AddComponent<MonsterBookRepo>();
        repo.Avatars = new Sprite[4];
        for (int i = 0; i < repo.Avatars.Length; i++)
        {
            repo.Avatars[i] = Resources.Load<Sprite>("Monsters/" + name + " " + i);
        }
        return repo.gameObject;
    }

    static GameObject Customer(int id)
    {
        var customer = new GameObject("Customer " + id).AddComponent<CustomerAnimator>();
        customer.AnimationPrefix = "customer" + id;
        customer.Animator = customer.gameObject.AddComponent<SkeletonGraphic>();
        Engine.FillSerializedFields(customer.gameObject);
        return customer.gameObject;
    }

    static GameObject FirstCookTutorial()
    {
        var tutorial = new GameObject("First Cook Tutorial").AddComponent<FirstCookTutorial>();
        GameObject root = tutorial.gameObject;
        tutorial.IntroductionPanel = Panel(root, "Introduction");
        tutorial.IntroductionPopUp = tutorial.IntroductionPanel.AddComponent<PopUpAnimator>();
        tutorial.ForceChooseStovePanel = Panel(root, "Choose Stove");
        tutorial.ForceChooseRecipePanel = Panel(root, "Choose Recipe");
        tutorial.ForceChooseFinishedFoodPanel = Panel(root, "Choose Finished Food");
        tutorial.ForceChooseOrderPanel = Panel(root, "Choose Order");
        tutorial.ForceServePanel = Panel(root, "Serve");
        Engine.FillSerializedFields(root);
        return root;
    }

    static GameObject CookTutorial()
    {
        var tutorial = new GameObject("Cook Tutorial").AddComponent<CookTutorial>();
        tutorial.CookPanel = Panel(tutorial.gameObject, "Cook");
        tutorial.CookPopUp = tutorial.CookPanel.AddComponent<PopUpAnimator>();
        Engine.FillSerializedFields(tutorial.gameObject);
        return tutorial.gameObject;
    }

    static GameObject FairyTutorial<T>(string name) where T : FairyTutorial
    {
        var tutorial = new GameObject(name).AddComponent<T>();
        tutorial.FairyPanel = Panel(tutorial.gameObject, "Fairy");
        tutorial.FairyPopUp = tutorial.FairyPanel.AddComponent<PopUpAnimator>();
        Engine.FillSerializedFields(tutorial.gameObject);
        return tutorial.gameObject;
    }

    // ---- helpers ----

    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        child.SetActive(active);
        return child;
    }

    /// <summary>
    /// A reference the scene leaves empty (None): an unwoken component destroyed at the end of the first frame,
    /// so the scene's filling of references passes it over and the game then sees null.
    /// </summary>
    static T None<T>() where T : Component
    {
        var holder = new GameObject("None");
        holder.SetActive(false);
        T component = holder.AddComponent<T>();
        Object.Destroy(holder);
        return component;
    }

    static GameObject Panel(GameObject parent, string name)
    {
        return Child(parent, name, false);
    }

    static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Child(parent, name, active).AddComponent<T>();
    }
}
