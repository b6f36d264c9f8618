/*
 * Runs the settings panel and the game's test scenes through the host. It covers sound mutes kept
 * across restarts, notification scheduling, the log console, the dialogue testers, and the cheat,
 * click, container and 3D scenes. Open loads a test scene from a cleaned state with no boot before
 * it. The tests that need game data start a settled tavern save instead. Logs collects only the
 * message text of Unity logs written during an action, and detaches its handler in finally so a
 * failing action leaves it unsubscribed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Notifications;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SettingsTest
{
    // A test scene opened as the host opens it (load <scene>), without the boot before it.
    static void Open(string scene)
    {
        BootSession.Clean();
        Host.Scenes.Define();
        Host.Program.Run("load " + scene);
    }

    static List<string> Logs(Action run)
    {
        var logs = new List<string>();
        Application.LogCallback log = (message, stack, type) => logs.Add(message);
        Application.logMessageReceived += log;
        try { run(); }
        finally { Application.logMessageReceived -= log; }
        return logs;
    }

    [Fact]
    public void MusicAndSoundMutesFromTheSettingsPanelAreKeptForTheNextStart()
    {
        using (var s = Tavern.Settled())
        {
            s.Start();
            SoundManager sound = SoundManager.Instance;
            Assert.False(sound.BGMSource.mute || sound.SFXSource.mute);
            s.Type("tap Settings");
            s.Type("tap Music");
            s.Type("tap Sound");
            // The sound toggle also mutes the voice source.
            Assert.True(sound.BGMSource.mute && sound.SFXSource.mute && sound.VoiceSource.mute);

            // On the second start the mutes are read back from PlayerPrefs, and the panel's Music
            // Off marker shows that state.
            s.Start();
            sound = SoundManager.Instance;
            Assert.True(sound.BGMSource.mute && sound.SFXSource.mute);
            GameObject panel = PlayerUIController.Instance.SettingPanel;
            Assert.True(panel.transform.Find("Music Off").gameObject.activeSelf);
            Assert.Equal("v" + VersionManager.CURRENT_ANDROID_VERSION, panel.transform.Find("Version").GetComponent<UnityEngine.UI.Text>().text);

            s.Type("tap Settings");
            s.Type("tap Music");
            Assert.False(sound.BGMSource.mute);
            Assert.True(sound.SFXSource.mute);
            // The -1 default tells a missing key apart from the 0 that unmuting music writes.
            Assert.Equal(0, PlayerPrefs.GetInt("mr_bgm_mute", -1));
        }
    }

    [Fact]
    public void TestNotifSchedulesOneNotificationPerTypeDeliveredOnTheClock()
    {
        Open("Test Notif");
        Host.Program.Run("tap Notif 60");
        Host.Program.Run("tap Notif 30");
        Host.Program.Run("tap Test Post");
        // The Test Post notification is delivered at once, while the other two wait on the clock.
        Assert.Equal(new[] { "Test" }, LocalNotifications.Delivered.Select(n => n.Title));

        // 10 s on the 30 one is out; posting the energy one again replaces the one due at 20 s.
        Engine.Run(10f);
        Host.Program.Run("tap Notif 60");
        // After the re-post at 10 s, 19 more seconds bring one notification and 1.5 more bring the
        // last; three deliveries in all, and none is left pending.
        Engine.Run(19f);
        Assert.Equal(new[] { "Test", "Test Title" }, LocalNotifications.Delivered.Select(n => n.Title));
        Engine.Run(1.5f);
        Assert.Equal(new[] { "Test", "Test Title", "Test Title 2" }, LocalNotifications.Delivered.Select(n => n.Title));
        Assert.Empty(LocalNotifications.Pending);
    }

    [Fact]
    public void Job80_TheLogConsoleSceneDrawsTheReporterInTheGuiPass()
    {
        // The logs are collected around the scene load, so the console must log its line while
        // that load runs.
        Assert.Contains("[Reporter] log console shown", Logs(() => Open("Log Console")));
    }

    // The lines a dialogue player shows, each read once its Next button is up, until it stops playing.
    static List<string> Read(BootSession s, Func<bool> playing, GameObject next, Func<string> line, string tapNext)
    {
        var shown = new List<string>();
        while (playing())
        {
            // Each line waits up to 10 s for Next to show or for playback to end; the line is
            // taken only if playback is still going, then Next is tapped and a second passes.
            Assert.True(Engine.RunUntil(() => next.activeSelf || !playing(), 10f));
            if (!playing()) break;
            shown.Add(line().Trim());
            s.Type(tapNext);
            Engine.Run(1f);
        }
        return shown;
    }

    [Fact]
    public void DialogueTestersPlayTheChosenMainOrderDialogueLineByLine()
    {
        using (var s = Tavern.Settled())
        {
            s.Start();
            // The expected lines come from the game's own parser run on the chat of dialogue 1.
            var lines = DialogueParser.ParseDialogue(GameDataInitiator.Instance.DialogueList.Dialogues[1].Chat);
            s.Type("load Test Dialogue");
            var test = UnityEngine.Object.FindObjectOfType<TestDialogue>();
            // Index 1 is the second tester row, labelled ID 1, and its play button is reached at
            // Dialogue 2/Play.
            Assert.Equal("ID: 1", test.Dialogues[1].IDText.text);

            s.Type("tap Dialogue 2/Play");
            Assert.Equal(lines.Select(l => l.Id + ": " + l.Text), Read(s, () => test.IsEventPlaying, test.NextButton,
                () => test.NPCBubble.activeSelf ? "Npc: " + test.NPCText.text : "Player: " + test.PlayerText.text, "tap Next"));
            // The button container comes back once the dialogue ends.
            Assert.True(test.ButtonContainer.activeSelf);

            // TestParser plays it through the tavern's story controller.
            s.Type("load Test Parser");
            // Three seconds let the scene settle before StartEvent is called through the host.
            Engine.Run(3f);
            s.Type("call TestParser.StartEvent 1");
            var story = MainOrderEventController.Instance;
            // The story controller shows only the text, so the expected lines drop the ids.
            Assert.Equal(lines.Select(l => l.Text), Read(s, () => story.IsEventPlaying, story.NextButton, () => story.MainText.text, "tap Story/Next"));
        }
    }

    // Job 81, one test screen a test.
    [Fact]
    public void TestCheatReadsItsSavedValueBack()
    {
        Open("Test Cheat");
        // The scene's TestInt reads back 10 with no boot having set anything.
        Assert.Equal(10, (int)UnityEngine.Object.FindObjectOfType<TestCheat>().TestInt);
    }

    [Fact]
    public void TestClickReachesEveryCardUnderTheTouch()
    {
        Open("Test Click");
        // The single touch reaches both cards under it, and their logs come in card order.
        Assert.Equal(new[] { "I'm Clicked 1", "I'm Clicked 2" }, Logs(() => Host.Program.Run("touch Touch Area, Card 1, Card 2")));
    }

    [Fact]
    public void TestContainerExpandAddsACopyOfThePage()
    {
        Open("Test Container");
        Host.Program.Run("tap Expand");
        Transform pages = GameObject.Find("Pages").transform;
        Assert.Equal(2, pages.childCount);
        // The added page holds three items indexed 0, 1 and 2.
        Assert.Equal(new[] { 0, 1, 2 }, pages.GetChild(1).GetComponentsInChildren<TestItem>().Select(i => i.index));
    }

    [Fact]
    public void Test3DTurnsToTheDieIdleClipOnceTheDieClipHasRun()
    {
        Open("Test 3D");
        var test = UnityEngine.Object.FindObjectOfType<Test3D>();
        Engine.Run(1.5f);
        // After 1.5 s the animator's clip is the second entry of HeroDieState.
        Assert.Same(test.HeroDieState[1], test.Hero3DAnimator.clip);
    }
}
