/*
 * Registers one scene and four panel prefabs under string keys, each built as a tree of objects by
 * one of the static methods here. The scene's Build puts an OnyxExample on a root object, hands it
 * the leaderboard prefab under the key Define registers, and adds buttons that name its public
 * methods. Those methods reach the SDK through OnyxController.Instance. The SDK panels' builders
 * set their components' fields by hand and leave the close buttons unbound. Row builds each copied
 * list row with its children in place before its component is added.
 */
using Renvetra.Onyx.Quest.Core.Messages;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The Onyx SDK's own panels, which its managers load from Resources (the sign-in, achievement
    /// and quest panels), the leaderboard panel, and an example scene that plays the calling
    /// game's part: its buttons open them (load Onyx Example).
    /// </summary>
    public static class OnyxExampleScene
    {
        public static void Define()
        {
            // Build makes this scene's objects when the name "Onyx Example" is loaded, so that
            // exact name is what a scene load must ask for.
            SceneManager.Define("Onyx Example", Build);
            // Each key is a path that a Resources.Load call must repeat exactly, slashes included,
            // to get the panel its delegate builds.
            Resources.Define("Auth Panel", AuthPanel);
            Resources.Define("Achievement/Achievement Panel UI", AchievementPanel);
            Resources.Define("Quest/Quest UI", QuestPanel);
            Resources.Define("Leaderboard/Leaderboard UI", LeaderboardPanel);
        }

        static void Build()
        {
            OnyxExample example = Add<OnyxExample>("Onyx Example");
            // This example opens the leaderboard itself, by copying this prefab in
            // ShowLeaderboardUI, so this key must stay equal to the one Define registers.
            example.LeaderboardPanel = Resources.Load<GameObject>("Leaderboard/Leaderboard UI");
            // Each Button names its target method as a string, so renaming a method of OnyxExample
            // breaks its click without a compile error.
            Button("Sign In", example.gameObject, example, "ShowAuthUI", "Sign In");
            Button("Log Out", example.gameObject, example, "Logout", "Log Out");
            Button("Achievements", example.gameObject, example, "ShowAchievementUI", "Achievements");
            Button("Quests", example.gameObject, example, "ShowQuestUI", "Quests");
            Button("Clear Floor", example.gameObject, example, "SendQuestEvent", "Clear Floor");
            Button("Leaderboard", example.gameObject, example, "ShowLeaderboardUI", "Leaderboard");
            example.Score = Add<InputField>("Score", example.gameObject);
            Button("Send Score", example.gameObject, example, "SendScore", "Send Score");
        }

        static GameObject AuthPanel()
        {
            // The login subpanel is built active and the register and profile subpanels inactive,
            // so the panel shows login first; Sign Up and Back name ShowSignUp and ShowLogin.
            AuthUi ui = Add<AuthUi>("Auth Panel");
            ui.PanelLogin = Object("Login", ui.gameObject);
            ui.LoginEmailInput = Add<InputField>("Email", ui.PanelLogin);
            ui.LoginPasswordInput = Add<InputField>("Password", ui.PanelLogin);
            ui.LoginButton = Button("Log In", ui.PanelLogin, ui, "OnLoginEmailClicked", "Log In");
            ui.LoginErrorText = Text("Error", ui.PanelLogin);
            Button("Sign Up", ui.PanelLogin, ui, "ShowSignUp", "Sign Up");

            ui.PanelRegister = Object("Register", ui.gameObject, false);
            ui.RegisterEmailInput = Add<InputField>("Email", ui.PanelRegister);
            ui.RegisterPasswordInput = Add<InputField>("Password", ui.PanelRegister);
            ui.RegisterPassword2Input = Add<InputField>("Password Again", ui.PanelRegister);
            ui.RegisterButton = Button("Register", ui.PanelRegister, ui, "OnRegisterClicked", "Register");
            ui.RegisterErrorText = Text("Error", ui.PanelRegister);
            Button("Back", ui.PanelRegister, ui, "ShowLogin", "Back");

            ui.PanelProfile = Object("Profile", ui.gameObject, false);
            ui.ProfileName = Text("Name", ui.PanelProfile);
            // Close sits on the root rather than on a subpanel, so it stays reachable whichever
            // subpanel is showing.
            Button("Close", ui.gameObject, ui, "CloseUI", "Close");
            Engine.FillSerializedFields(ui.gameObject);
            return ui.gameObject;
        }

        static GameObject AchievementPanel()
        {
            AchievementUI ui = Add<AchievementUI>("Achievement Panel UI");
            ui.AchievementCollection = Add<RectTransform>("List", ui.gameObject);
            // Only the row's object is kept, as the template the panel copies once per
            // achievement.
            ui.PrefabAchievementItem = Row<AchievementItem>("Achievement Item", "Title", "Description", "Progress").gameObject;
            // The panels bind their close button themselves.
            ui.BtnClose = Button("Close", ui.gameObject, null, null, "Close");
            Engine.FillSerializedFields(ui.gameObject);
            return ui.gameObject;
        }

        static GameObject QuestPanel()
        {
            QuestUi ui = Add<QuestUi>("Quest UI");
            ui.ParentEvents = Add<RectTransform>("List", ui.gameObject);
            // A quest row has one more level: an Events holder, and an Event text template that is
            // made as a root object because its parent is null.
            QuestItem item = Row<QuestItem>("Quest Item", "Title", "Description", "Date");
            item.ParentEvents = Object("Events", item.gameObject).transform;
            item.PrefabTextEvent = Text("Event", null).gameObject;
            ui.PrefabQuestItem = item.gameObject;
            ui.BtnClose = Button("Close", ui.gameObject, null, null, "Close");
            Engine.FillSerializedFields(ui.gameObject);
            return ui.gameObject;
        }

        static GameObject LeaderboardPanel()
        {
            LeaderboardUI ui = Add<LeaderboardUI>("Leaderboard UI");
            ui.LBTop3 = new LeaderboardItem[3];
            // Three fixed slots, named from 1: i = 0 gives "Top 1" and i = 2 gives "Top 3"; every
            // other rank is shown through copies of PrefabLBItem.
            for (int i = 0; i < 3; i++) ui.LBTop3[i] = LeaderboardRow("Top " + (i + 1), ui.gameObject);
            ui.ParentLBItem = Add<RectTransform>("List", ui.gameObject);
            ui.PrefabLBItem = LeaderboardRow("LB Item", null).gameObject;
            // At the top of the list; scrolled to the bottom (0) it loads the next page.
            ui.MyScrollBar = Add<Scrollbar>("Scrollbar", ui.gameObject);
            ui.MyScrollBar.value = 1;
            ui.MyScore = Text("Your Score", ui.gameObject);
            ui.MyRank = Text("Your Rank", ui.gameObject);
            ui.BtnClose = Button("Close", ui.gameObject, null, null, "Close");
            Engine.FillSerializedFields(ui.gameObject);
            return ui.gameObject;
        }

        /// <summary>
        /// A list row the panel copies: text children and an Icon, found by name when it wakes.
        /// </summary>
        static T Row<T>(string name, params string[] texts) where T : Component
        {
            // The component is added last because Awake runs as soon as a component is added to an
            // active object, so the text children and Icon must already exist when the row finds
            // them by name.
            GameObject row = Object(name);
            foreach (string text in texts) Text(text, row);
            Add<RawImage>("Icon", row);
            return row.AddComponent<T>();
        }

        /// <summary>
        /// Unlike Row, the leaderboard row gets its Rank, Name and Score set directly rather than
        /// finding them by name.
        /// </summary>
        static LeaderboardItem LeaderboardRow(string name, GameObject parent)
        {
            LeaderboardItem row = Add<LeaderboardItem>(name, parent);
            row.Rank = Text("Rank", row.gameObject);
            row.Name = Text("Name", row.gameObject);
            row.Score = Text("Score", row.gameObject);
            return row;
        }
    }

    /// <summary>
    /// The calling game's part: opens the SDK's panels and sends what a game would (a score on the
    /// board LeaderboardUI shows, a quest event).
    /// </summary>
    public class OnyxExample : MonoBehaviour
    {
        // The board LeaderboardUI shows.
        const string Board = "0";

        public GameObject LeaderboardPanel;
        public InputField Score;

        /// <summary>
        /// Every handler goes through OnyxController.Instance, so that instance must exist before
        /// any of these buttons is pressed.
        /// </summary>
        public void ShowAuthUI()
        {
            OnyxController.Instance.Onyx.User.ShowAuthUI();
        }

        public void Logout()
        {
            OnyxController.Instance.Onyx.User.Logout();
        }

        public void ShowAchievementUI()
        {
            OnyxController.Instance.Onyx.Achievement.ShowAchievementUI();
        }

        public void ShowQuestUI()
        {
            OnyxController.Instance.Onyx.Quest.ShowQuestUI();
        }

        public void SendQuestEvent()
        {
            // One batch entry, one clear_floor event with a progress count of 1, sent to the
            // clear_floors quest with no callback.
            EventBatchData floor = new EventBatchData { EventId = "clear_floor", EventCountProgress = 1 };
            OnyxController.Instance.Onyx.Quest.SendProgress("clear_floors", new[] { floor }, null);
        }

        public void ShowLeaderboardUI()
        {
            // Each press makes a new copy of the prefab.
            Instantiate(LeaderboardPanel);
        }

        public void SendScore()
        {
            // Score.text must hold a whole number within long's range; long.Parse throws on empty,
            // non-numeric or overflowing text, and then no score is sent.
            OnyxController.Instance.Onyx.Leaderboard.CreateLeaderboard(Board).SendScore(long.Parse(Score.text), null);
        }
    }
}
