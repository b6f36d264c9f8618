/*
 * Shows and hides the cook tutorial pop-up for one stove as a scene singleton. A caller first
 * stores the stove's index and type with Assign and opens the pop-up through DisplayCookPopUp.
 * Closing happens through CloseTutorial, either from a caller or from the Escape key, and it
 * reports the stored pair through OnTutorialClosed.
 */
using UnityEngine;

public class CookTutorial : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; later copies leave it unchanged.
    /// </summary>
    private static CookTutorial _instance;

    public AudioClip ButtonClip;

    public GameObject CookPanel;
    public PopUpAnimator CookPopUp;

    public bool IsUIOpened = false;

    /// <summary>
    /// Starts as an empty delegate, so it can be invoked even when nothing has subscribed.
    /// </summary>
    public UnityEngine.Events.UnityAction<int, int> OnTutorialClosed = delegate (int index, int type) { };

    private int _stoveIndex;
    private int _type;

    #region Property
    /// <summary>
    /// Cook tutorial Instance
    /// </summary>
    public static CookTutorial Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.Log("Cook Tutorial not initialized");
            }
            return _instance;
        }
    }
    #endregion

    #region Builtin Method
    /// <summary>
    /// Awake method, checking instance availablily
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Debug.Log("Instance already exist, destroying object");
            // Only this component is destroyed, not its GameObject, so the first instance stays
            // the single target of Instance.
            Destroy(this);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && CookPanel.activeSelf)
        {
            CloseTutorial();
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Assigning stove index and type
    /// </summary>
    /// <param name="index">stove index</param>
    /// <param name="type">stove type</param>
    public void Assign(int index, int type)
    {
        _stoveIndex = index;
        _type = type;
    }

    /// <summary>
    /// Display UI Pop Up
    /// </summary>
    public void DisplayCookPopUp()
    {
        // Works as a toggle based on the panel's current state. An inactive panel is activated and
        // animated in; an active one is only animated out here. IsUIOpened follows the new state.
        bool isEnabled = !CookPanel.activeSelf;
        if (isEnabled)
        {
            CookPanel.SetActive(true);
            CookPopUp.AnimateEnable();
        }
        else
        {
            CookPopUp.AnimateDisable();
        }

        IsUIOpened = isEnabled;
    }

    /// <summary>
    /// Closing tutorial
    /// </summary>
    public void CloseTutorial()
    {
        SoundManager.Instance.PlaySFX(ButtonClip);
        // Because DisplayCookPopUp toggles, this hides the pop-up only when the panel is already
        // active, as it is on the Escape path. The event then fires with the last values given to
        // Assign.
        DisplayCookPopUp();
        OnTutorialClosed(_stoveIndex, _type);
    }
    #endregion
}
