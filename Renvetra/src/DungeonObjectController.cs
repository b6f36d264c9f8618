/*
 * Switches a dungeon scene between the main battle and the kill event. ShowEvent hides the battle
 * and starts the event, and when the event reports it has finished, FinishEvent restores the
 * battle view and opens the win and prize panels.
 */
using UnityEngine;

public class DungeonObjectController : MonoBehaviour
{
    private static DungeonObjectController _instance;

    public static DungeonObjectController Instance {
        get {
            if (_instance == null) {
                Debug.Log("Dungeon Object Controller is null");
            }
            return _instance;
        }
    }

    public GameObject MainBattle;
    public GameObject KillEvent;
    public KillEventController KillEventController;

    private void Awake() {
        if (_instance == null) {
            _instance = this;
        } else {
            Debug.Log("Instance already exist, destroying object");
            Destroy(this);
        }
    }

    /// <summary>
    /// The kill event object starts hidden so only the main battle is visible until ShowEvent.
    /// </summary>
    private void Start() {
        KillEvent.SetActive(false);
    }

    private void OnDestroy() {
        if (_instance == this) {
            _instance = null;
        }
    }

    public void ShowEvent(int dungeonId) {
        MainBattle.SetActive(false);
        KillEvent.SetActive(true);
        // Subscribes before StartEvent so that a finish raised during StartEvent still reaches
        // FinishEvent.
        KillEventController.OnEventFinished += FinishEvent;
        KillEventController.StartEvent(dungeonId);
    }

    public void FinishEvent() {
        // Unsubscribes first so repeated ShowEvent calls do not stack handlers and open the panels
        // more than once.
        KillEventController.OnEventFinished -= FinishEvent;
        MainBattle.SetActive(true);
        KillEvent.SetActive(false);
        DungeonUIController.Instance.DisplayWinningPanel();
        DungeonUIController.Instance.DisplayPrizePanel();
    }
}
