// The Event Page scene (Endless Tower and Coin Collector) and the persistent event services.
using Renvetra.Localize;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class EventPageScene
{
    public const string Name = "EventPage";

    public static void Define()
    {
        SceneManager.Define(Name, Build);
    }

    /// <summary>
    /// The objects that live across scenes: the coin event counter, the prize server connection
    /// (pointed at serverUrl) and the Facebook sign-in. Part of the boot scene.
    /// </summary>
    public static void BuildServices(string serverUrl)
    {
        var services = new GameObject("Event Services");
        services.AddComponent<CoinEventController>();
        var conn = services.AddComponent<LBPrizeConn>();
        conn.PrizeLink = serverUrl + "/dc_get_prize.php";
        conn.PrizeListLink = serverUrl + "/dc_prize_list.php";
        conn.ScoreLink = serverUrl + "/dc_post_score.php";
        services.AddComponent<LBPrizeController>().PrizeConn = conn;
        services.AddComponent<FBController>();
    }

    static void Build()
    {
        var root = new GameObject("Event Page");
        var ui = root.AddComponent<EventPageUIController>();
        root.AddComponent<EventBattleController>();

        ui.LoadingPanel = Child(root, "Loading", true);
        ui.EventPage = Child(root, "Page", false);
        GameObject page = ui.EventPage;

        ui.ErrorPanel = Child(root, "Error Panel", false);
        ui.ErrorViewer = ui.ErrorPanel.AddComponent<ErrorViewer>();
        ui.ErrorViewer.ErrorText = Add<LocalizeLabel>(ui.ErrorPanel, "Error");
        ui.ErrorViewer.ErrorCodeText = Add<Text>(ui.ErrorPanel, "Error Code");

        ui.EventResetPanel = Child(root, "Event Reset Panel", false);

        ui.BattlePanel = Child(page, "Battle Panel", false);
        ui.BattleViewer = ui.BattlePanel.AddComponent<EventBattleViewer>();
        ui.BattleViewer.Chance = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            ui.BattleViewer.Chance[i] = Child(ui.BattlePanel, "Chance " + (i + 1), false);
        }

        ui.NextFloorPanel = Child(page, "Next Floor Panel", false);
        var next = ui.NextFloorViewer = ui.NextFloorPanel.AddComponent<NextFloorViewer>();
        next.FloorLevel = Add<LocalizeLabel>(ui.NextFloorPanel, "Floor");
        next.MonsterName = Add<LocalizeLabel>(ui.NextFloorPanel, "Monster");
        next.Health = Add<Text>(ui.NextFloorPanel, "Health");
        next.WeaponLevelContainer = Child(ui.NextFloorPanel, "Weapon Level", false);
        next.WeaponLevel = Add<Text>(next.WeaponLevelContainer, "Level");
        next.NextButton = Add<Button>(ui.NextFloorPanel, "Go");
        next.WeaponRepo = Add<WeaponRepo>(ui.NextFloorPanel, "Weapons");
        next.WeaponRepo.WeaponIcons = Sprites("Weapon", 1);
        next.MonsterRepo = Add<MonsterBookRepo>(ui.NextFloorPanel, "Monsters");
        next.MonsterRepo.Avatars = Sprites("Monster", 1);

        ui.ChanceWarningPanel = Child(root, "Chance Warning Panel", false);
        ui.ChanceWarningViewer = ui.ChanceWarningPanel.AddComponent<ChanceWarningViewer>();
        ui.ChanceWarningViewer.NeededDiamondText = Add<Text>(ui.ChanceWarningPanel, "Needed");
        ui.ChanceWarningViewer.CurrentDiamondText = Add<Text>(ui.ChanceWarningPanel, "Elixir");

        ui.PrizeInfoViewer = Add<PrizeInfoViewer>(page, "Prize Info");
        GameObject prizeInfo = ui.PrizeInfoViewer.gameObject;
        ui.PrizeInfoViewer.Icons = Sprites("Prize", 2);
        ui.PrizeInfoViewer.Error = Child(prizeInfo, "Error", false);
        ui.PrizeInfoViewer.Items = new PrizeInfoItem[5];
        for (int i = 0; i < 5; i++)
        {
            var item = ui.PrizeInfoViewer.Items[i] = Add<PrizeInfoItem>(prizeInfo, "Prize " + (i + 1));
            item.Rank = Add<Text>(item.gameObject, "Rank");
            item.Amount = Add<Text>(item.gameObject, "Amount");
            item.Icon = Add<Image>(item.gameObject, "Icon");
        }

        ui.ClaimPrizePanel = Child(root, "Claim Prize Panel", false);
        ui.ClaimPrizeViewer = ui.ClaimPrizePanel.AddComponent<ClaimPrizeViewer>();
        ui.ClaimPrizeViewer.TowerPrize = ClaimItem(ui.ClaimPrizePanel, "Tower Prize");
        ui.ClaimPrizeViewer.CoinPrize = ClaimItem(ui.ClaimPrizePanel, "Coin Prize");

        var board = ui.LeaderboardViewer = Add<LeaderboardViewer>(page, "Leaderboard");
        board.Title = Add<LocalizeLabel>(board.gameObject, "Title");
        board.EndlessButton = Add<Button>(board.gameObject, "Endless Tab");
        board.CoinButton = Add<Button>(board.gameObject, "Coin Tab");
        board.EndlessList = Child(board.gameObject, "Endless List", false);
        board.EndlessViewer = RankList(board.EndlessList);
        board.CoinList = Child(board.gameObject, "Coin List", false);
        board.CoinViewer = RankList(board.CoinList);

        var info = ui.EventInfoViewer = Add<EventInfoViewer>(page, "Event Info");
        info.HighScore = Add<Text>(info.gameObject, "High Score");
        info.Period = Add<Text>(info.gameObject, "Period");

        var tutorial = ui.TutorialController = Add<EventTutorialController>(root, "Tutorial");
        tutorial.TutorialParent = tutorial.gameObject;
        var viewer = tutorial.EndlessTowerTutorial = Add<EndlessTutorialViewer>(tutorial.gameObject, "Endless Tower Tutorial");
        viewer.IntroductionPanel = Child(viewer.gameObject, "Introduction", false);
        viewer.IntroductionPopUp = viewer.IntroductionPanel.AddComponent<PopUpAnimator>();
    }

    static ClaimPrizeItem ClaimItem(GameObject parent, string name)
    {
        var item = Add<ClaimPrizeItem>(parent, name);
        item.Rank = Add<Text>(item.gameObject, "Rank");
        item.Point = Add<Text>(item.gameObject, "Score");
        item.AmountPrize = Add<Text>(item.gameObject, "Amount");
        item.PrizeIcon = Add<Image>(item.gameObject, "Icon");
        return item;
    }

    static LBRankViewer RankList(GameObject list)
    {
        var viewer = list.AddComponent<LBRankViewer>();
        viewer.Items = new LBRankItem[10];
        for (int i = 0; i < viewer.Items.Length; i++)
        {
            viewer.Items[i] = RankItem(list, "Row " + (i + 1));
        }
        viewer.PlayerData = RankItem(list, "You");
        return viewer;
    }

    static LBRankItem RankItem(GameObject parent, string name)
    {
        var item = Add<LBRankItem>(parent, name);
        item.Rank = Add<Text>(item.gameObject, "Rank");
        item.Name = Add<Text>(item.gameObject, "Name");
        item.Score = Add<Text>(item.gameObject, "Score");
        item.PlayerHighlight = Child(item.gameObject, "Highlight", false);
        return item;
    }

    static Sprite[] Sprites(string name, int count)
    {
        var sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = new Sprite { name = name + " " + i };
        }
        return sprites;
    }

    static GameObject Child(GameObject parent, string name, bool active)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name, true).AddComponent<T>();
    }
}
