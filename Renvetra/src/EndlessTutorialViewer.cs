/*
 * Toggles the endless-tower introduction pop-up on each call and records the open state in
 * IsUIOpened, which the tutorial controller reads.
 */
using UnityEngine;

public class EndlessTutorialViewer : MonoBehaviour
{
    public AudioClip ButtonClip;

    public GameObject IntroductionPanel;
    public PopUpAnimator IntroductionPopUp;

    public bool IsUIOpened;

    void Update()
    {
        // The back key closes the tutorial only while the panel is active.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(IntroductionPanel.activeSelf)
                CloseTutorial();
        }
    }

    public void DisplayIntroduction()
    {
        bool isDisplay = !IntroductionPanel.activeSelf;
        if (isDisplay)
        {
            IntroductionPanel.SetActive(isDisplay);
            IntroductionPopUp.AnimateEnable();
        }
        else
        {
            // Hiding only starts the pop-up's closing animation; the panel is not deactivated
            // here.
            IntroductionPopUp.AnimateDisable();
        }
        IsUIOpened = isDisplay;
    }

    public void CloseTutorial()
    {
        SoundManager.Instance.PlaySFX(ButtonClip);
        DisplayIntroduction();
    }
}
