/*
 * Checks that PopUpQueue shows popups one at a time on a bare engine. The queue gets four inactive
 * slot objects named after PopUpType and one frame to initialise, then one popup shown and one
 * enqueued. The enqueued popup appears in the frame after the shown one is hidden.
 */
using UnityEngine;
using Xunit;

public class PopUpQueueTest
{
    [Fact]
    public void PopUpsShowOneAtATimeInTheOrderAskedFor()
    {
        BootSession.Clean();
        var queue = new GameObject("Pop Ups").AddComponent<PopUpQueue>();
        queue.PopUps = new GameObject[4];
        for (int i = 0; i < queue.PopUps.Length; i++)
        {
            queue.PopUps[i] = new GameObject(((PopUpType)i).ToString());
            queue.PopUps[i].SetActive(false);
        }
        Engine.Step();
        Assert.True(queue.hasInitialized);

        queue.ShowPopUp(PopUpType.DailyLogin);
        queue.EnqueuePopUp(3);
        Engine.Run(0.5f);
        Assert.True(queue.PopUps[(int)PopUpType.DailyLogin].activeSelf);
        Assert.False(queue.PopUps[(int)PopUpType.Offer].activeSelf);

        queue.PopUps[(int)PopUpType.DailyLogin].SetActive(false);
        Engine.Step();
        Assert.True(queue.PopUps[(int)PopUpType.Offer].activeSelf);
    }
}
