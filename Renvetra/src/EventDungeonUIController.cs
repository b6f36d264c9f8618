/*
 * Manages the event dungeon's win, lose and error pop-ups, and uses IsUIOpened to track whether
 * one of them is open. Each Display method toggles its panel with its pop-up animation and writes
 * the new state into one shared flag. The flag therefore reflects the most recent toggle, not all
 * three panels. On Escape, CheckOpenUI closes the highest-priority open panel.
 */
using UnityEngine;

public class EventDungeonUIController : MonoBehaviour
{
    private static EventDungeonUIController _instance;

    #region UI Holder
    public GameObject WinningPanel;
    public GameObject LosePanel;
    public GameObject ErrorPanel;
    public PopUpAnimator WinPopUp;
    public PopUpAnimator LosePopUp;
    public PopUpAnimator ErrorPopUp;

    public EventWinViewer WinViewer;
    public SendErrorViewer ErrorViewer;
    #endregion

    private bool _isUIOpened;

    #region Getter Setter
    public static EventDungeonUIController Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.Log("Battle UI Controller not init");
            }

            return _instance;
        }
    }

    public bool IsUIOpened { get => _isUIOpened; set => _isUIOpened = value; }
    #endregion

    #region Unity Life Cycle
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Debug.Log("Instance already exist, destroying object");
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    private void Update()
    {
        // CheckOpenUI is evaluated only after an Escape press, and it does its closing as a side
        // effect.
        if (Input.GetKeyDown(KeyCode.Escape) && !CheckOpenUI())
        {
            
        }
    }

    /// <summary>
    /// Priority is error, then win, then lose, so one Escape press closes only the first open panel
    /// found.
    /// </summary>
    private bool CheckOpenUI()
    {
        if (ErrorPanel.activeSelf)
        {
            DisplayErrorPanel();
            return true;
        }
        else if (WinningPanel.activeSelf)
        {
            DisplayWinningPanel();
            return true;
        }
        else if (LosePanel.activeSelf)
        {
            DisplayLosePanel();
            return true;
        }
        return false;
    }
    #endregion

    public void DisplayWinningPanel()
    {
        bool isActive = !WinningPanel.activeSelf;

        if (isActive)
        {
            WinPopUp.AnimateEnable();
            WinningPanel.SetActive(isActive);
        }
        else
        {
            WinPopUp.AnimateDisable();
        }

        // Because the flag is shared, opening win and then opening and closing error leaves it
        // false while the win panel is still active.
        _isUIOpened = isActive;
    }

    public void DisplayLosePanel()
    {
        bool isActive = !LosePanel.activeSelf;

        if (isActive)
        {
            LosePopUp.AnimateEnable();
            LosePanel.SetActive(isActive);
        }
        else
        {
            LosePopUp.AnimateDisable();
        }

        _isUIOpened = isActive;
    }

    public void DisplayErrorPanel()
    {
        bool isActive = !ErrorPanel.activeSelf;

        if (isActive)
        {
            ErrorPopUp.AnimateEnable();
            ErrorPanel.SetActive(isActive);
        }
        else
        {
            ErrorPopUp.AnimateDisable();
        }

        _isUIOpened = isActive;
    }
}
