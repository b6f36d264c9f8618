/*
 * Toggles a tutorial pop-up panel, opening it with an enable animation or closing it through the
 * disable animation. Escape and CloseTutorial close it, and CloseTutorial plays a button sound
 * first. IsUIOpened mirrors the last toggle.
 */
using UnityEngine;

public class FairyTutorial : MonoBehaviour
{
    public AudioClip ButtonClip;
    public GameObject FairyPanel;
    public PopUpAnimator FairyPopUp;
    public bool IsUIOpened;
    // Update is called once per frame
    void Update()
    {
        // Close panel with ESC key
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (FairyPanel.activeSelf) {
                CloseTutorial();
            }
        }
    }

    public void DisplayFairyPopUp() {
        bool result = !FairyPanel.activeSelf;

        if (result) {
            FairyPanel.SetActive(true);
            FairyPopUp.AnimateEnable();
        }
        else {
            FairyPopUp.AnimateDisable();
        }

        IsUIOpened = result;
    }

    public virtual void CloseTutorial() {
        SoundManager.Instance.PlaySFX(ButtonClip);
        DisplayFairyPopUp();
    }
}
