/*
 * Loads the game's scenes by name from one instance kept across loads; the first copy to wake
 * keeps the slot and later copies destroy themselves.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent singleton through which every scene change goes. The main scene is the tavern.
/// </summary>
public class SceneController : MonoBehaviour
{
    private static SceneController _instance;
    public static SceneController Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        // The object survives loads, so a copy in a scene loaded again is destroyed rather than
        // replacing the instance.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // Only the held instance clears the slot, so a destroyed duplicate leaves Instance intact.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void MoveToMain()
    {
        MoveToTavern();
    }

    public void MoveToTavern()
    {
        // LoadScene replaces the open scenes, and each name must match a scene in the build.
        SceneManager.LoadScene("Tavern");
    }

    public void MoveToKitchen()
    {
        SceneManager.LoadScene("Kitchen");
    }

    public void MoveToMarket()
    {
        SceneManager.LoadScene("Market");
    }

    public void MoveToDungeon()
    {
        SceneManager.LoadScene("Dungeon");
    }

    public void MoveToTutorialFloorSelection()
    {
        SceneManager.LoadScene("TutorialFloorSelection");
    }

    public void MoveToEventPage()
    {
        SceneManager.LoadScene("EventPage");
    }

    public void MoveToEventDungeon()
    {
        SceneManager.LoadScene("EventDungeon");
    }
}
