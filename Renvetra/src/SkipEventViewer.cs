/*
 * Offers a choice after a dungeon win: watch the floor's event for the stored dungeon id, or skip
 * straight to the prize panel; SetDungeonId must be called before ViewEvent.
 */
using UnityEngine;

public class SkipEventViewer : MonoBehaviour
{
    private int _dungeonId;

    public void SetDungeonId(int id)
    {
        _dungeonId = id;
    }

    public void ViewEvent()
    {
        DungeonUIController.Instance.DisplayWinningPanel();
        DungeonUIController.Instance.DisplaySkipEvent();
        DungeonObjectController.Instance.ShowEvent(_dungeonId);
    }

    public void SkipEvent()
    {
        DungeonUIController.Instance.DisplaySkipEvent();
        DungeonUIController.Instance.DisplayPrizePanel();
    }
}
