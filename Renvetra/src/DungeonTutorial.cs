/*
 * Singleton tutorial popup: DisplayIntroduction toggles the introduction panel with a popup
 * animation, and closing it by button or Escape plays a click sound, toggles the panel shut and
 * raises OnTutorialClosed.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;

public class DungeonTutorial : MonoBehaviour {
    #region singleton component

    public static DungeonTutorial Instance
    {
        get
        {
            return instance;
        }
    }

    #endregion

    public AudioClip ButtonClip;

    public GameObject IntroductionPanel;

    public PopUpAnimator IntroductionPopUp;

    /// <summary>
    /// Starts as an empty delegate so it can be invoked with no subscribers.
    /// </summary>
    public UnityAction OnTutorialClosed = delegate { };

    private static DungeonTutorial instance;

    // Unity methods
    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && IntroductionPanel.activeSelf)
        {
            CloseTutorial();
        }
    }

    public void DisplayIntroduction()
    {
        // Opening activates the panel before animating; closing only calls AnimateDisable and does
        // not deactivate the panel here.
        bool isActive = !IntroductionPanel.activeSelf;
        if (isActive)
        {
            IntroductionPanel.SetActive(isActive);
            IntroductionPopUp.AnimateEnable();
        }
        else
        {
            IntroductionPopUp.AnimateDisable();
        }
    }

    public void CloseTutorial()
    {
        SoundManager.Instance.PlaySFX(ButtonClip);
        DisplayIntroduction();
        OnTutorialClosed();
    }
}
