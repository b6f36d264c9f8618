/*
 * Plays floor 0 twice with the shared DungeonSession and checks both ways out of the win. The
 * first win opens the kill story, steps its dialogue with Next, and ends on the prize panel
 * showing the slime's drop. The second win skips the story, and OK leads back to the tavern. The
 * fixed Engine.Run waits let each line finish showing before its text is compared.
 */
using UnityEngine;
using Xunit;

public class KillEventTest
{
    // Job 38: after a win the player watches the monster's story, line by line, and comes to the prize;
    // or skips straight to it.
    [Fact]
    public void TheStoryAfterAWinEndsAtThePrizeAndSkippingGoesThereAtOnce()
    {
        using (var s = new DungeonSession())
        {
            s.EnterFloor(0);
            s.AttackToWin();
            s.Type("tap View Event");
            GameObject killEvent = DungeonObjectController.Instance.KillEvent;
            UnityEngine.UI.Text line = DungeonObjectController.Instance.KillEventController.DialogueText;
            Assert.True(killEvent.activeSelf && !s.UI.WinningPanel.activeSelf);
            Engine.Run(4f);
            // Trim drops any whitespace around the displayed line, so only its words are compared.
            Assert.Equal("The slime is down!", line.text.Trim());
            s.Type("tap Next");
            Engine.Run(5f);
            Assert.Equal("Let's take its jelly back to the kitchen.", line.text.Trim());
            s.Type("tap Next");
            Assert.False(killEvent.activeSelf);
            Assert.True(s.UI.WinningPanel.activeSelf && s.UI.PrizePanel.activeSelf);
            Assert.Equal("Slime Jelly", s.UI.WinPanelController.ItemDrop.ReceivedIngredients[0].ItemName.text);

            // The same session enters floor 0 again for a fresh battle.
            s.EnterFloor(0);
            s.AttackToWin();
            s.Type("tap Skip Event");
            Engine.Run(0.5f);
            Assert.True(s.UI.PrizePanel.activeSelf && !s.UI.SkipEventPanel.activeSelf);
            s.Type("tap OK");
            Assert.Equal("Tavern", s.Scene);
        }
    }
}
