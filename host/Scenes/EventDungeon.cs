/*
 * Builds an Endless Tower floor in code and splits it between two roots. World holds the dungeon
 * controller, both repositories, the cameras, the background, the hero model, the monster holder
 * and the damage-number template. Canvas holds the hero and enemy HUDs, the warning, the battle
 * buttons and the popups. Each part is written into fields of EventDungeonController or of the two
 * UI controllers, and the buttons reach the dungeon, the hero and the controllers by method name.
 * Slash and PointPrefab build parts that Build uses more than once or keeps apart.
 */
using Renvetra.Localize;
using Spine.Unity;
using Stores;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// An Endless Tower floor: the hero against the floor's event monster (prefab "Dungeon/Monster" +
    /// id on the background "Dungeon/BG" + id), then the win, lose or score-error panel.
    /// </summary>
    public static class EventDungeonScene
    {
        public static void Build()
        {
            GameObject world = Object("World");
            EventDungeonController dungeon = world.AddComponent<EventDungeonController>();
            world.AddComponent<DungeonBGRepository>();
            world.AddComponent<MonsterAnimatorRepository>();
            // The cameras and background are children of World, unlike in the battle scene, where
            // they are root objects.
            dungeon.MainCamera = Add<CameraMover>("Main Camera", world);
            dungeon.HeroCamera = Add<CameraMover>("Hero Camera", world);
            dungeon.DungeonBGParent = Object("Background", world);

            GameObject canvas = Object("Canvas");

            // The EventHero component and its HUD are on the canvas, while its 3D model is a World
            // child, and the equip repository hangs under the model rather than under the hero.
            EventHero hero = dungeon.Hero = Add<EventHero>("Hero", canvas);
            hero.HPBar = Add<Slider>("HP Bar", hero.gameObject);
            // Both HP bars start at 1, which is full on a Unity Slider left at its default range.
            hero.HPBar.value = 1f;
            hero.HPText = Text("HP", hero.gameObject);
            hero.Level = Text("Level", hero.gameObject);
            hero.Hero3DAnimator = Add<Animation>("Hero Model", world);
            hero.EquipRepo = Add<DungeonEquipRepo>("Equips", hero.Hero3DAnimator.gameObject);
            // Four equip slots, Equip 0 to Equip 3, each with one Weapon child that is created
            // hidden.
            hero.EquipRepo.Equips = new DungeonEquip[4];
            for (int i = 0; i < hero.EquipRepo.Equips.Length; i++)
            {
                DungeonEquip equip = hero.EquipRepo.Equips[i] = Add<DungeonEquip>("Equip " + i, hero.EquipRepo.gameObject);
                equip.Equips = new[] { Object("Weapon", equip.gameObject, false) };
            }
            hero.SlashController = Add<SlashController>("Slash", hero.gameObject);
            hero.SlashController.ShieldSwordAnim = Slash("Sword and Shield", hero.SlashController.gameObject);
            hero.SlashController.PikeAnim = Slash("Pike", hero.SlashController.gameObject);
            hero.SlashController.Sword2HAnim = Slash("Two-handed Sword", hero.SlashController.gameObject);

            EnemyVisualController enemy = dungeon.EnemyController = Add<EnemyVisualController>("Enemy", canvas);
            enemy.HPBar = Add<Slider>("HP Bar", enemy.gameObject);
            enemy.HPBar.value = 1f;
            enemy.HPText = Text("HP", enemy.gameObject);
            // The enemy's HUD is on the canvas, but MonsterParent is created under World.
            enemy.MonsterParent = Object("Monster", world);

            // The warning's image sits under a holder that is hidden once the monster falls.
            GameObject warning = Object("Warning", canvas);
            // The image and the exclamation animator are siblings under Warning, and the
            // SkeletonGraphic that plays the warning sits on the animator's own object.
            dungeon.ExclamationImage = Add<Image>("Fill", warning);
            dungeon.Exclamation = Add<ExclamationAnimator>("Exclamation", warning);
            dungeon.Exclamation.ExclamationName = "vfx_mstwarning_01";
            dungeon.Exclamation.Animator = dungeon.Exclamation.gameObject.AddComponent<SkeletonGraphic>();

            GameObject battle = Object("Battle UI", canvas);
            EventBattleUIController ui = battle.AddComponent<EventBattleUIController>();
            // A finger held on Attack charges (the hero's own; the dungeon has no Charge) and attacks when it
            // lifts; one held on Defend blocks until it lifts.
            ui.AttackButton = Button("Attack", battle, null, null, "Attack").gameObject;
            Trigger(ui.AttackButton, EventTriggerType.PointerDown, hero, "ChargeAttack");
            Trigger(ui.AttackButton, EventTriggerType.PointerUp, dungeon, "AttackEnemy");
            ui.DefendButton = Button("Defend", battle, null, null, "Defend").gameObject;
            Trigger(ui.DefendButton, EventTriggerType.PointerDown, dungeon, "HeroDefend");
            Trigger(ui.DefendButton, EventTriggerType.PointerUp, dungeon, "HeroReleaseDefend");
            ui.AttackButton.SetActive(false);
            ui.DefendButton.SetActive(false);
            // Danger and Hit Flash start hidden, while the two point positions and the three
            // SkeletonGraphic effects stay active under Battle UI.
            ui.DangerBlock = Object("Danger", battle, false);
            ui.VignetteObject = Object("Hit Flash", battle, false);
            ui.EnemyPointPosition = Object("Enemy Point", battle);
            ui.HeroPointPosition = Object("Hero Point", battle);
            ui.CriticalAnimator = Add<SkeletonGraphic>("Critical", battle);
            ui.SuperBlockAnimator = Add<SkeletonGraphic>("Super Block", battle);
            ui.DangerAnimator = Add<SkeletonGraphic>("Danger Effect", battle);
            // Four pooled damage numbers are parented to the pool's own object, but the template
            // they copy lives hidden under World.
            ui.EnemyPointPool = Add<ObjectPool>("Points", battle);
            ui.EnemyPointPool.PooledAmount = 4;
            ui.EnemyPointPool.Parent = ui.EnemyPointPool.gameObject;
            ui.EnemyPointPool.PooledObj = PointPrefab(world);

            GameObject popups = Object("Popups", canvas);
            EventDungeonUIController panels = popups.AddComponent<EventDungeonUIController>();

            // Each popup is a hidden child of Popups with its PopUpAnimator added directly, the
            // same layout that Panel gives in the battle scene.
            panels.WinningPanel = Object("Win", popups, false);
            panels.WinPopUp = panels.WinningPanel.AddComponent<PopUpAnimator>();
            EventWinViewer win = panels.WinViewer = panels.WinningPanel.AddComponent<EventWinViewer>();
            Text("Title", panels.WinningPanel, "Floor cleared!");
            win.Score = Text("Score", panels.WinningPanel);
            win.MonsterIcon = Add<Image>("Monster", panels.WinningPanel);
            win.BGIcon = Add<Image>("Background", panels.WinningPanel);
            // Each repository gets a one-entry array holding a single sprite created with only a
            // name.
            win.MonsterRepo = Add<MonsterBookRepo>("Monster Avatars", panels.WinningPanel);
            win.MonsterRepo.Avatars = new[] { new Sprite { name = "Monster" } };
            win.DungeonRepo = Add<DungeonPreviewRepo>("Previews", panels.WinningPanel);
            win.DungeonRepo.Previews = new[] { new Sprite { name = "Preview" } };
            // Continue here and Back on the lose panel both call BackToEventPage on the dungeon
            // controller, so winning and losing leave the same way.
            Button("Continue", panels.WinningPanel, dungeon, "BackToEventPage", "Continue");

            panels.LosePanel = Object("Lose", popups, false);
            panels.LosePopUp = panels.LosePanel.AddComponent<PopUpAnimator>();
            Text("Title", panels.LosePanel, "You were defeated.");
            Button("Back", panels.LosePanel, dungeon, "BackToEventPage", "Back");

            panels.ErrorPanel = Object("Score Error", popups, false);
            panels.ErrorPopUp = panels.ErrorPanel.AddComponent<PopUpAnimator>();
            SendErrorViewer error = panels.ErrorViewer = panels.ErrorPanel.AddComponent<SendErrorViewer>();
            Text("Title", panels.ErrorPanel, "The score could not be sent.");
            error.ErrorDesc = Add<LocalizeLabel>("Message", panels.ErrorPanel);
            error.ErrorCode = Text("Code", panels.ErrorPanel);
            // Retry calls SendScore again, and OK calls ShowWin, both on the dungeon controller
            // and not on the error viewer.
            error.RetryButton = Button("Retry", panels.ErrorPanel, dungeon, "SendScore", "Retry").gameObject;
            error.OKButton = Button("OK", panels.ErrorPanel, dungeon, "ShowWin", "OK").gameObject;
        }

        /// <summary>
        /// Makes a named slash animator with its SkeletonGraphic on the same object; Build uses it
        /// for all three weapon kinds.
        /// </summary>
        static SlashAnimator Slash(string name, GameObject parent)
        {
            SlashAnimator slash = Add<SlashAnimator>(name, parent);
            slash.Animator = slash.gameObject.AddComponent<SkeletonGraphic>();
            return slash;
        }

        // The damage number the pool copies; kept inactive as a prefab would be.
        static GameObject PointPrefab(GameObject parent)
        {
            // Unlike the battle scene's point, this one also carries an Animator and sets no
            // TextDuration.
            PointController point = Add<PointController>("Point", parent, false);
            point.PointGO = point.gameObject;
            point.HitPoint = Text("Value", point.gameObject);
            point.PointAnim = point.gameObject.AddComponent<Animator>();
            return point.gameObject;
        }
    }
}
