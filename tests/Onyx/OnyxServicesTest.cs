using System.Linq;
using System.Net;
using System.Reflection;
using Newtonsoft.Json;
using OnyxStandIn;
using Renvetra.Onyx.Quest.Core.Messages;
using Renvetra.Onyx.Quest.Core.Responses;
using Renvetra.Onyx.Unity.Object;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnyxServicesTest
{
    [Fact]
    public void AchievementPanelListsTheServersAchievements()
    {
        using (var s = new OnyxTestSession()) {
            s.SignUp("ana@example.com");
            var ui = new GameObject("Achievement Panel UI").AddComponent<AchievementUI>();
            ui.PrefabAchievementItem = OnyxTestSession.Prefab<AchievementItem>("Achievement Item", "Title", "Description", "Progress");
            Engine.FillSerializedFields(ui.gameObject);

            Assert.True(Engine.RunUntil(() => ui.AchievementCollection.childCount == 4, 5f));
            Transform first = ui.AchievementCollection.GetChild(0);
            Assert.Equal("First Floor", OnyxTestSession.TextOf(first, "Title"));
            Assert.Equal("Clear your first dungeon floor", OnyxTestSession.TextOf(first, "Description"));
            Assert.Equal("0%", OnyxTestSession.TextOf(first, "Progress"));
            Assert.True(Engine.RunUntil(() => first.Find("Icon").GetComponent<RawImage>().texture != null, 5f));
        }
    }

    [Fact]
    public void LeaderboardPanelShowsRanksAndPagesToTheEndAndCloses()
    {
        using (var s = new OnyxTestSession(new OnyxServerSettings { PageSize = 2 })) {
            long[] scores = { 30, 50, 40 };
            for (int i = 0; i < 3; i++) {
                s.Onyx.User.Logout();
                s.SignUp("player" + i + "@example.com");
                var board = s.Onyx.Leaderboard.CreateLeaderboard("0");
                Assert.Equal(0, OnyxTestSession.Call(cb => board.SendScore(scores[i], cb)).ErrorCode);
            }
            var prefab = new GameObject("LB Item", typeof(LeaderboardItem));
            Engine.FillSerializedFields(prefab);
            var ui = new GameObject("Leaderboard Panel UI").AddComponent<LeaderboardUI>();
            ui.PrefabLBItem = prefab;
            ui.LBTop3 = new LeaderboardItem[3];
            for (int i = 0; i < 3; i++) {
                ui.LBTop3[i] = new GameObject("Top " + i, typeof(LeaderboardItem)).GetComponent<LeaderboardItem>();
                ui.LBTop3[i].transform.SetParent(ui.transform);
            }
            Engine.FillSerializedFields(ui.gameObject);

            // Two rows per page: the top slots take page 0, the list page 1; the empty page 2 ends the list.
            Assert.True(Engine.RunUntil(() => ui.ParentLBItem.childCount == 1, 5f));
            Engine.Run(1f);
            Assert.Equal(new[] { "1", "2", "" }, ui.LBTop3.Select(t => t.Rank.text));
            Assert.Equal(new[] { "50", "40", "" }, ui.LBTop3.Select(t => t.Score.text));
            var last = ui.ParentLBItem.GetChild(0).GetComponent<LeaderboardItem>();
            Assert.Equal("3 30", last.Rank.text + " " + last.Score.text);
            Assert.Equal("Your Score : 40", ui.MyScore.text);
            Assert.Equal("Your Rank : 2", ui.MyRank.text);
            var lb = (LeaderboardObject)typeof(LeaderboardUI).GetField("_lbData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ui);
            Assert.Equal("Leaderboard", lb.Name);
            Assert.Equal(3, lb.Pages.Count);

            ui.BtnClose.onClick.Invoke();
            Engine.Step();
            Assert.True(ui == null);
        }
    }

    [Fact]
    public void QuestPanelListsQuestsAndProgressCompletesOne()
    {
        using (var s = new OnyxTestSession()) {
            s.SignUp("quinn@example.com");
            var item = OnyxTestSession.Prefab<QuestItem>("Quest Item", "Title", "Description", "Date");
            var questItem = item.GetComponent<QuestItem>();
            questItem.ParentEvents = new GameObject("Events").transform;
            questItem.ParentEvents.SetParent(item.transform);
            questItem.PrefabTextEvent = new GameObject("Event", typeof(Text));
            var ui = new GameObject("Quest UI").AddComponent<QuestUi>();
            ui.PrefabQuestItem = item;
            Engine.FillSerializedFields(ui.gameObject);

            Assert.True(Engine.RunUntil(() => ui.ParentEvents.childCount == 4, 5f));
            Transform first = ui.ParentEvents.GetChild(0);
            Assert.Equal("Serve 20 customers", OnyxTestSession.TextOf(first, "Description"));
            Assert.Equal("20", first.Find("Events").GetChild(0).GetComponent<Text>().text);

            var batch = new[] { new EventBatchData { EventId = "serve_customer", EventCountProgress = 20 } };
            var progress = (QuestProgressResponse)OnyxTestSession.Call(cb => s.Onyx.Quest.SendProgress("serve_customers", batch, cb));
            Assert.Equal(0, progress.ErrorCode);
            Assert.True(progress.QuestProgress.Single().IsComplete);

            var quests = s.Onyx.Quest.GetQuest();
            Assert.Equal(0, OnyxTestSession.Call(quests.LoadData).ErrorCode);
            Assert.Equal(3, quests.Quests.Count);
            Assert.DoesNotContain(quests.Quests, q => q.QuestId == "serve_customers");
        }
    }

    [Fact]
    public void MarketListsPacksAndTheUsersInventory()
    {
        using (var s = new OnyxTestSession()) {
            s.SignUp("mo@example.com");
            var shop = new RegShopObject();
            Assert.Equal(0, OnyxTestSession.Call(shop.LoadData).ErrorCode);
            Assert.Equal(new[] { "Starter Pack", "Bag of Gems", "Hunter Supplies" }, shop.ItemPacks.Select(p => p.Name));
            Assert.Equal("ingredient_common", shop.ItemPacks[0].ContainedItem.Single().GameItemId);

            // The SDK's own purchase cannot name a pack, so the server is asked directly.
            using (var web = new WebClient()) {
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                web.UploadString(s.Server.BaseUrl + "/market/v1/api/shop/BuyRegularPack", JsonConvert.SerializeObject(new {
                    UserId = long.Parse(s.Onyx.User.Profile.UserId), SessionId = s.Onyx.SessionId,
                    Token = PlayerPrefs.GetString("onyx-token"), ItemPackId = "starter", PriceIndex = 0 }));
            }
            var inventory = new UserInventoryCollection();
            Assert.Equal(0, OnyxTestSession.Call(inventory.LoadData).ErrorCode);
            var line = inventory.UserInventories.Single();
            Assert.Equal("ingredient_common", line.ItemId);
            Assert.Equal(10, line.Qty);
        }
    }
}
