/*
 * Builds the floor selection screen's object tree under one canvas. The tree holds an energy HUD
 * with a back button to the tavern, a FloorListController with one FloorItemViewer card per
 * DungeonScene.Floors, and a confirm popup. The confirm popup's DungeonConfirmViewer is handed the
 * player UI, the level-up viewer and the diamond shop it reaches into. Build is the entry point,
 * and the other methods are helpers it calls. Stars and Mark are shared by the floor cards and the
 * confirm panel, so both show the same star and badge shapes.
 */
using Renvetra.Localize;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The floor selection (also the first-weapon tutorial's): the HUD, the map's floor cards, the
    /// floor's confirm popup and the skip prize.
    /// </summary>
    public static class FloorSelectionScene
    {
        /// <summary>
        /// Everything hangs off the canvas made first. The floor cards and the three sprite repos
        /// are all sized by DungeonScene.Floors, so card i and sprite slot i line up. With 5
        /// floors, for example, this makes cards "Floor 0" to "Floor 4" and five empty slots in
        /// each repo.
        /// </summary>
        public static void Build()
        {
            GameObject canvas = Object("Canvas");
            GameObject hud = Object("HUD", canvas);
            // The energy viewer sits on the HUD itself, with its two texts as children.
            PlayerEnergyViewer energy = hud.AddComponent<PlayerEnergyViewer>();
            energy.EnergyText = Text("Energy", hud);
            energy.Timer = Text("Energy Timer", hud);
            // The back button calls MoveToTavern on the scene controller's shared instance.
            Button("Back", hud, SceneController.Instance, "MoveToTavern", "Back");

            FloorListController list = Add<FloorListController>("Floors", canvas);
            list.Floors = new FloorItemViewer[DungeonScene.Floors];
            for (int i = 0; i < list.Floors.Length; i++)
            {
                list.Floors[i] = Floor("Floor " + i, list.gameObject);
            }
            list.BackgroundRepo = Add<DungeonPreviewRepo>("Backgrounds", list.gameObject);
            list.BackgroundRepo.Previews = new Sprite[DungeonScene.Floors];
            list.MonsterRepo = Add<MonsterBookRepo>("Monster Icons", list.gameObject);
            list.MonsterRepo.Avatars = new Sprite[DungeonScene.Floors];
            list.WeaponRepo = Add<WeaponRepo>("Weapon Icons", list.gameObject);
            list.WeaponRepo.WeaponIcons = new Sprite[DungeonScene.Floors];

            Confirm(canvas);
        }

        /// <summary>
        /// A floor card is a button that calls ClickFloor on its own viewer. It has name and meat
        /// labels, three stars and three hidden badges, plus a lock panel that holds the
        /// requirement label.
        /// </summary>
        static FloorItemViewer Floor(string name, GameObject parent)
        {
            FloorItemViewer floor = Add<FloorItemViewer>(name, parent);
            floor.gameObject.AddComponent<Button>().onClick.AddPersistentListener(floor, "ClickFloor");
            floor.DungeonName = Add<LocalizeLabel>("Name", floor.gameObject);
            floor.MeatName = Add<LocalizeLabel>("Meat", floor.gameObject);
            floor.Stars = Stars(floor.gameObject);
            floor.PerfectIcon = Mark("Perfect", floor.gameObject, "Perfect!");
            floor.RareIcon = Mark("Rare", floor.gameObject, "Rare!");
            floor.RarePerfectIcon = Mark("Rare Perfect", floor.gameObject, "Rare perfect!");

            floor.LockPanel = Object("Locked", floor.gameObject);
            floor.Requirement = Add<LocalizeLabel>("Requirement", floor.LockPanel);
            // The blacksmith button is kept as a GameObject so the card can show it. It is made
            // inside the lock panel and switched off straight away.
            floor.UnlockButton = Button("Blacksmith", floor.LockPanel, floor, "ClickUnlockButton", "To the blacksmith").gameObject;
            floor.UnlockButton.SetActive(false);
            return floor;
        }

        /// <summary>
        /// Builds the confirm viewer and its two popups, then the HUD helpers the viewer calls
        /// into, wiring each to the viewer as it goes.
        /// </summary>
        static void Confirm(GameObject canvas)
        {
            DungeonConfirmViewer confirm = Add<DungeonConfirmViewer>("Confirm", canvas);
            GameObject root = confirm.gameObject;

            // DungeonScene.Panel returns the panel object and sets the viewer's popup through the
            // out parameter.
            confirm.ConfirmPanel = DungeonScene.Panel(root, "Confirm Panel", out confirm.ConfirmPopUp);
            GameObject panel = confirm.ConfirmPanel;
            confirm.DungeonName = Add<LocalizeLabel>("Floor", panel);
            confirm.EquipName = Add<LocalizeLabel>("Weapon", panel);
            confirm.MeatName = Add<LocalizeLabel>("Meat", panel);
            confirm.RecipeName = Add<LocalizeLabel>("Recipe", panel);
            // Three slots for the chest's drop icons, named "Chest Drop 0" to "Chest Drop 2".
            confirm.DropIngredients = new Image[3];
            for (int i = 0; i < confirm.DropIngredients.Length; i++)
            {
                confirm.DropIngredients[i] = Add<Image>("Chest Drop " + i, panel);
            }
            confirm.Stars = Stars(panel);
            confirm.WeaponLevelContainer = Object("Weapon Level", panel, false);
            confirm.WeaponLevel = Text("Level", confirm.WeaponLevelContainer);
            Button("Enter", panel, confirm, "GoToDungeon", "Enter");
            // Skip is kept as a GameObject so the viewer can show or hide it.
            confirm.Skip = Button("Skip", panel, confirm, "SkipDungeon", "Skip (1 energy)").gameObject;
            Button("Close", panel, confirm, "DisplayConfirmation", "Close");

            confirm.PrizePanel = DungeonScene.Panel(root, "Prize Panel", out confirm.PrizePopUp);
            // The item drop shown on the prize panel is built from its own holder and an inventory
            // pop-up controller, both under the confirm root.
            confirm.ItemDropViewer = DungeonScene.ItemDrop(Object("Item Drop", root), confirm.PrizePanel, Add<InventoryPopUpController>("Inventory Pop Up", root));
            Button("OK", confirm.PrizePanel, confirm, "DisplayPrize", "OK");

            PlayerUIController playerUI = Add<PlayerUIController>("Player UI", canvas);
            // Each name must match a public field of PlayerUIController exactly. Otherwise
            // GetField returns null and SetValue throws. Each field gets a hidden object of the
            // same name.
            foreach (string field in new[] { "SettingPanel", "VoucherPanel", "VoucherGiftPanel", "OfferPanel", "OfferGiftPanel", "CostumePanel", "StarterPackPanel" })
            {
                typeof(PlayerUIController).GetField(field).SetValue(playerUI, Object(field, playerUI.gameObject, false));
            }
            // The HUD's panels hold no viewer here; the floor selection's jobs open none of them.
            playerUI.VoucherGiftViewer = None<VoucherGiftViewer>();
            playerUI.OfferItemViewer = None<OfferItemViewer>();
            playerUI.OfferGiftViewer = None<OfferGiftViewer>();
            playerUI.CostumeViewer = None<CostumeViewer>();
            playerUI.StarterPackViewer = None<StarterPackViewer>();
            confirm.PlayerUI = playerUI;

            // The three level-up panels start hidden under the viewer's object.
            LevelUpViewer levelUp = Add<LevelUpViewer>("Level Up", canvas);
            levelUp.LevelUpPanel = Object("Level Up Panel", levelUp.gameObject, false);
            levelUp.RecipeReceivedPanel = Object("Recipe Panel", levelUp.gameObject, false);
            levelUp.DiamondReceivedPanel = Object("Diamond Panel", levelUp.gameObject, false);
            confirm.LevelUpUI = levelUp;

            // Only the shop panel is made here; no pack rows or buy buttons are added to it.
            DiamondShop shop = Add<DiamondShop>("Diamond Shop", canvas);
            shop.ShopPanel = Object("Shop Panel", shop.gameObject, false);
            confirm.DiamondShopUI = shop;
        }

        /// <summary>
        /// Makes three hidden "*" marks, "Star 0" to "Star 2"; the caller keeps the array to switch
        /// them on.
        /// </summary>
        static GameObject[] Stars(GameObject parent)
        {
            GameObject[] stars = new GameObject[3];
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i] = Mark("Star " + i, parent, "*");
            }
            return stars;
        }

        /// <summary>
        /// Makes a hidden holder with one text child named "Mark" showing the given string, and
        /// returns the holder to toggle.
        /// </summary>
        static GameObject Mark(string name, GameObject parent, string mark)
        {
            GameObject go = Object(name, parent, false);
            Text("Mark", go, mark);
            return go;
        }
    }
}
