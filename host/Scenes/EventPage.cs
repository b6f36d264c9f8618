/*
 * Builds the Event Page in code. BuildServices makes one root of event components, and Build lays
 * out a canvas whose EventPageUIController is handed every panel and viewer it creates. Only the
 * loading panel starts shown among the panels, and buttons reach their viewers or the UI
 * controller by method name. ClaimItem, RankList and RankItem build the repeated prize and
 * leaderboard rows.
 */
using Renvetra.Localize;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The Event Page: the Endless Tower's chances and next floor, the two event leaderboards, the
    /// event info, the prize table and the prizes to claim. BuildServices makes the persistent event
    /// objects the boot scene holds.
    /// </summary>
    public static class EventPageScene
    {
        /// <summary>
        /// The coin event counter, the prize server connection and the Facebook sign-in, kept
        /// across scenes.
        /// </summary>
        public static void BuildServices()
        {
            GameObject services = Object("Event Services");
            services.AddComponent<CoinEventController>();
            LBPrizeConn conn = services.AddComponent<LBPrizeConn>();
            // Each link is passed through Settings.OnServer starting from the value the new
            // component already holds, so these rewrites must follow AddComponent. The prize
            // controller then gets this same connection.
            conn.PrizeLink = Settings.OnServer(conn.PrizeLink);
            conn.PrizeListLink = Settings.OnServer(conn.PrizeListLink);
            conn.ScoreLink = Settings.OnServer(conn.ScoreLink);
            services.AddComponent<LBPrizeController>().PrizeConn = conn;
            services.AddComponent<FBController>();
        }

        public static void Build()
        {
            GameObject canvas = Object("Canvas");
            EventPageUIController ui = canvas.AddComponent<EventPageUIController>();
            canvas.AddComponent<EventBattleController>();

            // Loading is created active, while Page, which holds the tower, next floor, info,
            // board and prize views, starts hidden.
            ui.LoadingPanel = Object("Loading", canvas);
            Text("Message", ui.LoadingPanel, "Loading...");
            GameObject page = ui.EventPage = Object("Page", canvas, false);
            // The Back button is made only when a SceneController instance exists; when there is
            // none, the page has no Back button at all.
            if (SceneController.Instance != null) Button("Back", canvas, SceneController.Instance, "MoveToTavern", "Back");

            ui.ErrorPanel = Object("Error", canvas, false);
            ErrorViewer error = ui.ErrorViewer = ui.ErrorPanel.AddComponent<ErrorViewer>();
            error.ErrorText = Add<LocalizeLabel>("Message", ui.ErrorPanel);
            error.ErrorCodeText = Text("Code", ui.ErrorPanel);
            Button("Retry", ui.ErrorPanel, error, "Retry", "Retry");

            ui.EventResetPanel = Object("Event Reset", canvas, false);
            Text("Message", ui.EventResetPanel, "A new event period has begun.");
            // OK calls DisplayEventReset on the UI controller itself.
            Button("OK", ui.EventResetPanel, ui, "DisplayEventReset", "OK");

            ui.BattlePanel = Object("Endless Tower", page, false);
            EventBattleViewer battle = ui.BattleViewer = ui.BattlePanel.AddComponent<EventBattleViewer>();
            // Three hidden chance markers, Chance 1 to Chance 3, each labelled Chance.
            battle.Chance = new GameObject[3];
            for (int i = 0; i < battle.Chance.Length; i++)
            {
                battle.Chance[i] = Object("Chance " + (i + 1), ui.BattlePanel, false);
                Text("Label", battle.Chance[i], "Chance");
            }
            Button("Battle", ui.BattlePanel, battle, "GoToBattle", "Battle");

            ui.NextFloorPanel = Object("Next Floor", page, false);
            NextFloorViewer next = ui.NextFloorViewer = ui.NextFloorPanel.AddComponent<NextFloorViewer>();
            next.FloorLevel = Add<LocalizeLabel>("Floor", ui.NextFloorPanel);
            next.MonsterName = Add<LocalizeLabel>("Monster", ui.NextFloorPanel);
            next.MonsterIcon = Add<Image>("Monster Icon", ui.NextFloorPanel);
            next.Health = Text("Health", ui.NextFloorPanel);
            next.WeaponIcon = Add<Image>("Weapon Icon", ui.NextFloorPanel);
            next.WeaponLevelContainer = Object("Weapon Level", ui.NextFloorPanel, false);
            next.WeaponLevel = Text("Level", next.WeaponLevelContainer);
            next.WeaponRepo = Add<WeaponRepo>("Weapon Icons", ui.NextFloorPanel);
            // Sprites is asked for four weapon icons and four monster avatars, the same number as
            // DungeonScene.Floors.
            next.WeaponRepo.WeaponIcons = Sprites("Weapon", 4);
            next.MonsterRepo = Add<MonsterBookRepo>("Monster Avatars", ui.NextFloorPanel);
            next.MonsterRepo.Avatars = Sprites("Monster", 4);
            // This Go button and the tower panel's Battle button both call GoToBattle, each on its
            // own viewer.
            next.NextButton = Button("Go", ui.NextFloorPanel, next, "GoToBattle", "Go");

            ui.ChanceWarningPanel = Object("Chance Warning", canvas, false);
            ChanceWarningViewer warning = ui.ChanceWarningViewer = ui.ChanceWarningPanel.AddComponent<ChanceWarningViewer>();
            Text("Message", ui.ChanceWarningPanel, "No chances left. Buy one with an elixir?");
            warning.NeededDiamondText = Text("Price", ui.ChanceWarningPanel);
            warning.CurrentDiamondText = Text("Elixir", ui.ChanceWarningPanel);
            Button("Buy", ui.ChanceWarningPanel, warning, "BuyChance", "Buy");
            // Close calls DisplayChanceWarningPanel on the UI controller, not on the warning
            // viewer.
            Button("Close", ui.ChanceWarningPanel, ui, "DisplayChanceWarningPanel", "Close");

            EventInfoViewer info = ui.EventInfoViewer = Add<EventInfoViewer>("Event Info", page);
            info.HighScore = Text("High Score", info.gameObject);
            info.Period = Text("Period", info.gameObject);

            LeaderboardViewer board = ui.LeaderboardViewer = Add<LeaderboardViewer>("Leaderboard", page);
            board.Title = Add<LocalizeLabel>("Title", board.gameObject);
            // The two board buttons call DisplayEndless and DisplayCoin on the board, and both
            // lists below start hidden.
            board.EndlessButton = Button("Endless Tower", board.gameObject, board, "DisplayEndless", "Endless Tower");
            board.CoinButton = Button("Coin Collector", board.gameObject, board, "DisplayCoin", "Coin Collector");
            board.EndlessList = Object("Endless List", board.gameObject, false);
            board.EndlessViewer = RankList("Endless Ranks", board.EndlessList, board.gameObject);
            board.CoinList = Object("Coin List", board.gameObject, false);
            board.CoinViewer = RankList("Coin Ranks", board.CoinList, board.gameObject);

            PrizeInfoViewer prizes = ui.PrizeInfoViewer = Add<PrizeInfoViewer>("Prizes", page);
            prizes.Icons = Sprites("Prize", 2);
            prizes.Error = Object("Error", prizes.gameObject, false);
            Text("Message", prizes.Error, "No prizes.");
            // Five hidden prize rows, Prize 1 to Prize 5, each with rank, amount and icon; the
            // Error child starts hidden too.
            prizes.Items = new PrizeInfoItem[5];
            for (int i = 0; i < prizes.Items.Length; i++)
            {
                PrizeInfoItem item = prizes.Items[i] = Add<PrizeInfoItem>("Prize " + (i + 1), prizes.gameObject, false);
                item.Rank = Text("Rank", item.gameObject);
                item.Amount = Text("Amount", item.gameObject);
                item.Icon = Add<Image>("Icon", item.gameObject);
            }

            ui.ClaimPrizePanel = Object("Claim Prize", canvas, false);
            ClaimPrizeViewer claim = ui.ClaimPrizeViewer = ui.ClaimPrizePanel.AddComponent<ClaimPrizeViewer>();
            Text("Title", ui.ClaimPrizePanel, "Event prizes");
            claim.TowerPrize = ClaimItem("Endless Tower", ui.ClaimPrizePanel);
            claim.CoinPrize = ClaimItem("Coin Collector", ui.ClaimPrizePanel);
            // Button returns the Claim button so that a second persistent listener can be added:
            // one click calls both Claim on the viewer and CloseClaimPrize on the UI controller.
            Button("Claim", ui.ClaimPrizePanel, claim, "Claim", "Claim").onClick.AddPersistentListener(ui, "CloseClaimPrize");

            EventTutorialController tutorial = ui.TutorialController = Add<EventTutorialController>("Tutorial", canvas);
            tutorial.TutorialParent = tutorial.gameObject;
            // The tutorial prefab's contents, already in place (the controller loads it only when missing).
            EndlessTutorialViewer viewer = tutorial.EndlessTowerTutorial = Add<EndlessTutorialViewer>("Endless Tower Tutorial", tutorial.gameObject);
            // The introduction popup is a hidden child of the viewer, and Close calls
            // CloseTutorial on the viewer.
            viewer.IntroductionPanel = Object("Introduction", viewer.gameObject, false);
            viewer.IntroductionPopUp = viewer.IntroductionPanel.AddComponent<PopUpAnimator>();
            Text("Message", viewer.IntroductionPanel, "Climb the Endless Tower: each floor's monster is stronger, your HP carries over, and the score counts on the weekly board.");
            Button("Close", viewer.IntroductionPanel, viewer, "CloseTutorial", "Close");
        }

        static ClaimPrizeItem ClaimItem(string name, GameObject parent)
        {
            // Each claim row starts hidden, with its rank, score, amount and icon as children.
            ClaimPrizeItem item = Add<ClaimPrizeItem>(name, parent, false);
            item.Rank = Text("Rank", item.gameObject);
            item.Point = Text("Score", item.gameObject);
            item.AmountPrize = Text("Amount", item.gameObject);
            item.PrizeIcon = Add<Image>("Icon", item.gameObject);
            return item;
        }

        // The viewer sits outside its list, which is hidden while the other board shows.
        static LBRankViewer RankList(string name, GameObject list, GameObject parent)
        {
            // Ten rows plus the You row go under the list, which makes eleven per board and
            // twenty-two across both; the viewer keeps the ten in Items and the extra row in
            // PlayerData.
            LBRankViewer viewer = Add<LBRankViewer>(name, parent);
            viewer.Items = new LBRankItem[10];
            for (int i = 0; i < viewer.Items.Length; i++)
            {
                viewer.Items[i] = RankItem("Row " + (i + 1), list);
            }
            viewer.PlayerData = RankItem("You", list);
            return viewer;
        }

        static LBRankItem RankItem(string name, GameObject parent)
        {
            // The row and its highlight both start hidden.
            LBRankItem item = Add<LBRankItem>(name, parent, false);
            item.Rank = Text("Rank", item.gameObject);
            item.Name = Text("Name", item.gameObject);
            item.Score = Text("Score", item.gameObject);
            item.PlayerHighlight = Object("Highlight", item.gameObject, false);
            return item;
        }
    }
}
