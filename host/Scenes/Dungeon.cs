/*
 * Assembles the battle scene in code and declares the prefabs it loads. Build creates the
 * controllers first and then passes the objects it made to Hero, Enemy, KillEvent, BattleUI and
 * DungeonUI. Each helper builds under a parent that already exists and writes its results into
 * fields of the battle, object or UI controllers. Floors sets the size of every per-floor array,
 * and DropSlots sets the number of prize slots. DefineFloor registers factories for a floor's
 * background and monster. Monster and Tutorial call FillSerializedFields after all their fields
 * are set.
 */
using Renvetra.Localize;
using Spine.Unity;
using Stores;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The battle scene: the hero and the floor's monster, the battle HUD and its buttons, the kill
    /// event, and the win, prize and lose panels; and the prefabs it loads (Dungeon/BG&lt;id&gt;,
    /// Dungeon/Monster&lt;id&gt;, Tutorial/Dungeon Tutorial).
    /// </summary>
    public static class DungeonScene
    {
        // The data's floors: background, monster and weapon ids 0..Floors-1.
        public const int Floors = 4;
        /// <summary>
        /// Sets the length of ReceivedIngredients and how many drop slots ItemDrop builds.
        /// </summary>
        const int DropSlots = 3;

        /// <summary>
        /// Objects are created in the order their parents are needed: Dungeon Objects and its Main
        /// Battle and Kill Event children exist before Hero, Enemy and KillEvent are built under
        /// them, and the canvas exists before the charge bar, BattleUI and DungeonUI.
        /// </summary>
        public static void Build()
        {
            BattleController battle = Add<BattleController>("Battle");
            Add<DungeonBGRepository>("Background Repo");
            Add<MonsterAnimatorRepository>("Monster Repo");
            battle.MainCamera = Add<CameraMover>("Main Camera");
            battle.HeroCamera = Add<CameraMover>("Hero Camera");
            battle.DungeonBGParent = Object("Background");

            DungeonObjectController objects = Add<DungeonObjectController>("Dungeon Objects");
            objects.MainBattle = Object("Main Battle", objects.gameObject);
            // Hero and Enemy return the components they build, and the battle controller stores
            // them, while the kill event's controller goes to the dungeon object controller
            // instead.
            battle.Hero = Hero(objects.MainBattle);
            battle.EnemyController = Enemy(objects.MainBattle);
            objects.KillEvent = Object("Kill Event", objects.gameObject);
            objects.KillEventController = KillEvent(objects.KillEvent);

            GameObject canvas = Object("Canvas");
            ChargeBarViewer charge = Add<ChargeBarViewer>("Charge Bar", canvas);
            // The slider sits under Bar, a child of the viewer, so ChargeObject is the slider's
            // parent and not the viewer itself.
            charge.ChargeObject = Object("Bar", charge.gameObject);
            charge.ChargeBar = Add<Slider>("Slider", charge.ChargeObject);
            battle.ChargeBar = charge;

            battle.Exclamation = Add<ExclamationAnimator>("Exclamation", canvas);
            battle.Exclamation.ExclamationName = "vfx_mstwarning_01";
            // The fill image is a child of the exclamation's object, not of the canvas.
            battle.ExclamationImage = Add<Image>("Fill", battle.Exclamation.gameObject);

            BattleUI(canvas, battle);
            DungeonUI(canvas);
        }

        static Hero Hero(GameObject parent)
        {
            Hero hero = Add<Hero>("Hero", parent);
            // The HP bar, both texts and the model are children of the hero's own object, which
            // sits under the Main Battle object passed in.
            hero.HPBar = Add<Slider>("HP Bar", hero.gameObject);
            hero.HPText = Text("HP", hero.gameObject);
            hero.Level = Text("Level", hero.gameObject);
            hero.Hero3DAnimator = Add<Animation>("Model", hero.gameObject);

            hero.EquipRepo = Add<DungeonEquipRepo>("Weapons", hero.gameObject);
            // One DungeonEquip per floor, indexed by floor id: with Floors at 4, Weapon 0 through
            // Weapon 3 fill slots 0 to 3, and each one holds a single Model child in its Equips
            // array.
            hero.EquipRepo.Equips = new DungeonEquip[Floors];
            for (int i = 0; i < Floors; i++)
            {
                DungeonEquip equip = Add<DungeonEquip>("Weapon " + i, hero.EquipRepo.gameObject);
                equip.Equips = new[] { Object("Model", equip.gameObject) };
                hero.EquipRepo.Equips[i] = equip;
            }

            hero.SlashController = Add<SlashController>("Slash", hero.gameObject);
            // Three slash animators, one for each weapon kind, all children of the Slash object.
            hero.SlashController.ShieldSwordAnim = Add<SlashAnimator>("Sword and Shield", hero.SlashController.gameObject);
            hero.SlashController.PikeAnim = Add<SlashAnimator>("Pike", hero.SlashController.gameObject);
            hero.SlashController.Sword2HAnim = Add<SlashAnimator>("Two-handed Sword", hero.SlashController.gameObject);
            return hero;
        }

        static EnemyVisualController Enemy(GameObject parent)
        {
            EnemyVisualController enemy = Add<EnemyVisualController>("Enemy", parent);
            enemy.HPBar = Add<Slider>("HP Bar", enemy.gameObject);
            enemy.HPText = Text("HP", enemy.gameObject);
            enemy.MonsterParent = Object("Monster", enemy.gameObject);
            // Set from the floor's monster prefab at Init.
            enemy.MonsterAnimator = None<MonsterAnimator>();
            return enemy;
        }

        static KillEventController KillEvent(GameObject parent)
        {
            // The controller goes on the Kill Event object itself, and its animators, text and
            // buttons are siblings under that same object.
            KillEventController kill = parent.AddComponent<KillEventController>();
            kill.PlayerAnimator = Add<CharacterAnimator>("Player", parent);
            kill.FairyAnimator = Add<CharacterAnimator>("Fairy", parent);
            kill.TextAnimator = Add<TextAnimator>("Text Animator", parent);
            kill.DialogueText = Text("Dialogue", parent);
            kill.NextButton = Button("Next", parent, kill, "NextDialogue", "Next").gameObject;
            kill.SkipButton = Button("Skip", parent, kill, "SkipText", "Skip").gameObject;
            // Button returns the Button component, and the field keeps only its object; of the two
            // buttons, only Next is hidden here.
            kill.NextButton.SetActive(false);
            return kill;
        }

        static void BattleUI(GameObject canvas, BattleController battle)
        {
            BattleUIController ui = Add<BattleUIController>("Battle UI", canvas);
            // Shown once the fight starts (after the tutorial or the rare monster's warning).
            // A finger held on Attack charges and attacks when it lifts; one held on Defend blocks until it lifts.
            ui.AttackButton = Button("Attack", ui.gameObject, null, null, "Attack").gameObject;
            // The buttons get no click target, so only these triggers reach the battle controller.
            // Each method is named by a string, so renaming a method on BattleController is not
            // caught at compile time.
            Trigger(ui.AttackButton, EventTriggerType.PointerDown, battle, "Charge");
            Trigger(ui.AttackButton, EventTriggerType.PointerUp, battle, "AttackEnemy");
            ui.DefendButton = Button("Defend", ui.gameObject, null, null, "Defend").gameObject;
            Trigger(ui.DefendButton, EventTriggerType.PointerDown, battle, "HeroDefend");
            Trigger(ui.DefendButton, EventTriggerType.PointerUp, battle, "HeroReleaseDefend");
            ui.ActivateActionButtons(false);
            ui.DangerBlock = Object("Danger Block", ui.gameObject, false);
            ui.VignetteObject = Object("Hit Flash", ui.gameObject, false);

            // Four damage numbers are pooled under the pool's own object, and the Point template
            // they copy is an inactive child of that same object, with a text duration of 0.5.
            ObjectPool pool = Add<ObjectPool>("Points", ui.gameObject);
            pool.PooledAmount = 4;
            pool.Parent = pool.gameObject;
            PointController point = Add<PointController>("Point", pool.gameObject, false);
            point.PointGO = point.gameObject;
            point.HitPoint = Text("Value", point.gameObject);
            point.TextDuration = 0.5f;
            pool.PooledObj = point.gameObject;
            ui.EnemyPointPool = pool;
        }

        static void DungeonUI(GameObject canvas)
        {
            DungeonUIController ui = Add<DungeonUIController>("Dungeon UI", canvas);
            GameObject root = ui.gameObject;

            // Each popup comes from Panel: a hidden child of the Dungeon UI object whose
            // PopUpAnimator is written through the out parameter straight into the UI controller's
            // field.
            ui.WinningPanel = Panel(root, "Winning Panel", out ui.WinPopUp);
            Text("Title", ui.WinningPanel, "Victory!");

            ui.SkipEventPanel = Panel(root, "Skip Event Panel", out ui.SkipEventPopUp);
            // The viewer is a component on the skip panel itself, and both buttons call into it by
            // method name.
            ui.SkipeEventViewer = ui.SkipEventPanel.AddComponent<SkipEventViewer>();
            Button("View Event", ui.SkipEventPanel, ui.SkipeEventViewer, "ViewEvent", "View the story");
            Button("Skip Event", ui.SkipEventPanel, ui.SkipeEventViewer, "SkipEvent", "Skip to the prize");

            ui.PrizePanel = Panel(root, "Prize Panel", out ui.PrizePopUp);
            // The win panel controller sits on its own object under the root. ItemDrop adds the
            // drop viewer to that object but puts the stars, marks and slots into the prize panel.
            ui.WinPanelController = Add<WinPanelController>("Win Panel", root);
            ui.WinPanelController.ItemDrop = ItemDrop(ui.WinPanelController.gameObject, ui.PrizePanel, Add<InventoryPopUpController>("Inventory Pop Up", root));
            ui.WinPanelController.MonsterRepo = Add<MonsterBookRepo>("Monster Avatars", root);
            // Avatars and Previews are sized to Floors, so each has one sprite slot for each floor
            // id from 0 to 3.
            ui.WinPanelController.MonsterRepo.Avatars = new Sprite[Floors];
            ui.WinPanelController.DungeonRepo = Add<DungeonPreviewRepo>("Floor Previews", root);
            ui.WinPanelController.DungeonRepo.Previews = new Sprite[Floors];
            // The recipe, diamond and elixir rewards are each a hidden child of the prize panel
            // with its own texts.
            ui.RecipeReceived = Object("New Recipe", ui.PrizePanel, false);
            Text("Title", ui.RecipeReceived, "New recipe!");
            ui.RecipeName = Add<LocalizeLabel>("Recipe", ui.RecipeReceived);
            ui.DiamondReceived = Object("Diamonds", ui.PrizePanel, false);
            ui.DiamondText = Text("Diamonds", ui.DiamondReceived);
            ui.ElixirReceived = Object("Elixir", ui.PrizePanel, false);
            Text("Elixir", ui.ElixirReceived, "Elixir x1");
            // OK here and Give Up on the lose panel both call BackToTavern on the Dungeon UI
            // controller, so winning and losing leave through the same method.
            Button("OK", ui.PrizePanel, ui, "BackToTavern", "OK");

            ui.LosePanel = Panel(root, "Lose Panel", out ui.LosePopUp);
            Text("Title", ui.LosePanel, "Defeated...");
            // The lose controller is on the lose panel itself, while the revive buttons and
            // diamond texts live under a Revive child that the UI controller holds as
            // ReviveOption.
            LosePanelController lose = ui.LosePanel.AddComponent<LosePanelController>();
            ui.LosePanelController = lose;
            ui.ReviveOption = Object("Revive", ui.LosePanel);
            // UsePremiumButton keeps the Button component, while WatchAdsButton keeps only its
            // object, to match each field's type.
            lose.UsePremiumButton = Button("Revive By Diamonds", ui.ReviveOption, lose, "ReviveByPremium", "Revive");
            lose.CostDiamondText = Text("Cost", ui.ReviveOption);
            lose.PlayerDiamondText = Text("Diamonds", ui.ReviveOption);
            lose.WatchAdsButton = Button("Revive By Ad", ui.ReviveOption, lose, "ReviveByAds", "Watch an ad to revive").gameObject;
            Button("Give Up", ui.LosePanel, ui, "BackToTavern", "Give up");

            // TutorialParent is the controller's own object, and DungeonTutorial is left to None
            // here, while the Tutorial method below builds a separate Dungeon Tutorial object of
            // that component type.
            ui.TutorialController = Add<DungeonTutorialController>("Tutorial", root);
            ui.TutorialController.TutorialParent = ui.TutorialController.gameObject;
            ui.TutorialController.DungeonTutorial = None<DungeonTutorial>();
        }

        /// <summary>
        /// The drop view: its component on an object that stays active, its stars and slots in the
        /// prize panel.
        /// </summary>
        public static ItemDropViewer ItemDrop(GameObject holder, GameObject panel, InventoryPopUpController inventory)
        {
            // Every mover built below sets its InventoryPosition to this controller's object,
            // under which the hidden pop-up, icon and quantity text are built here.
            inventory.InventoryPopUp = Object("Pop Up", inventory.gameObject, false);
            inventory.ItemIcon = Add<Image>("Icon", inventory.InventoryPopUp);
            inventory.QuantityText = Text("Quantity", inventory.InventoryPopUp);

            ItemDropViewer drop = holder.AddComponent<ItemDropViewer>();
            drop.InventPopUp = inventory;
            drop.MonsterName = Add<LocalizeLabel>("Monster", panel);
            drop.ProcessSummary = Add<LocalizeLabel>("Summary", panel);
            // One clip slot and one hidden star object per star, three of each.
            drop.StarClip = new AudioClip[3];
            drop.Stars = new GameObject[3];
            for (int i = 0; i < drop.Stars.Length; i++)
            {
                drop.Stars[i] = Object("Star " + i, panel, false);
                Text("Mark", drop.Stars[i], "*");
            }
            // Perfect, Rare and Rare Perfect are three separate hidden marks, each a child of the
            // prize panel with its own text.
            drop.PerfectIcon = Object("Perfect", panel, false);
            Text("Mark", drop.PerfectIcon, "Perfect!");
            drop.RareIcon = Object("Rare", panel, false);
            Text("Mark", drop.RareIcon, "Rare!");
            drop.RarePerfectIcon = Object("Rare Perfect", panel, false);
            Text("Mark", drop.RarePerfectIcon, "Rare perfect!");

            drop.ReceivedIngredients = new RandomDropViewer[DropSlots];
            for (int i = 0; i < DropSlots; i++)
            {
                // Each slot is hidden and gets two movers: with DropSlots at 3 that makes Drop 0
                // to Drop 2 and six IngredientUIMover objects, all sharing the one inventory
                // object.
                RandomDropViewer slot = Add<RandomDropViewer>("Drop " + i, panel, false);
                slot.ItemName = Add<LocalizeLabel>("Name", slot.gameObject);
                slot.QuantityText = Text("Quantity", slot.gameObject);
                slot.IconMover = new IngredientUIMover[2];
                for (int j = 0; j < slot.IconMover.Length; j++)
                {
                    IngredientUIMover mover = Add<IngredientUIMover>("Mover " + j, slot.gameObject, false);
                    mover.InventoryPosition = inventory.gameObject;
                    mover.IconObject = Object("Icon", mover.gameObject);
                    // The gift icon Image sits on the Icon child, which is the mover's IconObject,
                    // and not on the mover itself.
                    mover.GiftIcon = mover.IconObject.AddComponent<Image>();
                    slot.IconMover[j] = mover;
                }
                drop.ReceivedIngredients[i] = slot;
            }
            return drop;
        }

        /// <summary>
        /// The floor's background and monster prefabs.
        /// </summary>
        public static void DefineFloor(int id)
        {
            // Both entries register lambdas keyed by path, and each lambda captures this call's
            // id. For example, DefineFloor(2) yields Dungeon/BG2, an empty BG2 object, and
            // Dungeon/Monster2, which is built by Monster(2) whenever the lambda runs.
            Resources.Define("Dungeon/BG" + id, () => Object("BG" + id));
            Resources.Define("Dungeon/Monster" + id, () => Monster(id));
        }

        static GameObject Monster(int id)
        {
            // The prefab root carries both the MonsterAnimator and its SkeletonAnimation, with the
            // rare aura as a hidden child.
            MonsterAnimator monster = Add<MonsterAnimator>("Monster" + id);
            monster.Animation = monster.gameObject.AddComponent<SkeletonAnimation>();
            monster.RareEffect = Object("Rare Aura", monster.gameObject, false);
            // FillSerializedFields comes last, after every field above has been set on the object.
            Engine.FillSerializedFields(monster.gameObject);
            return monster.gameObject;
        }

        public static GameObject Tutorial()
        {
            DungeonTutorial tutorial = Add<DungeonTutorial>("Dungeon Tutorial");
            // The introduction popup is a hidden child made by Panel, and its Close button calls
            // CloseTutorial on the tutorial component at the root.
            tutorial.IntroductionPanel = Panel(tutorial.gameObject, "Introduction", out tutorial.IntroductionPopUp);
            Text("Text", tutorial.IntroductionPanel, "Tap Attack to strike. Hold Defend just before the monster's blow to block it.");
            Button("Close", tutorial.IntroductionPanel, tutorial, "CloseTutorial", "Got it");
            Engine.FillSerializedFields(tutorial.gameObject);
            return tutorial.gameObject;
        }

        /// <summary>
        /// A hidden popup panel carrying its PopUpAnimator.
        /// </summary>
        public static GameObject Panel(GameObject parent, string name, out PopUpAnimator popUp)
        {
            GameObject panel = Object(name, parent, false);
            // The animator goes on the panel itself, so the caller's field and the returned panel
            // share one object.
            popUp = panel.AddComponent<PopUpAnimator>();
            return panel;
        }
    }
}
