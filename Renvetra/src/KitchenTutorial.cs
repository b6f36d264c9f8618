/*
 * Runs a two-page kitchen tutorial: an animated pop-up, then the forced-kitchen panel. Next
 * toggles both, so calling it while the first page is open closes that page and shows the kitchen
 * panel; Escape does the same. GoToKitchen plays a click and moves to the kitchen scene.
 */
using UnityEngine;

public class KitchenTutorial : MonoBehaviour
{
    public AudioClip ButtonClip;
    public GameObject KitchenTutorialPanel;
    public GameObject ForceKitchenPanel;
    public PopUpAnimator KitchenTutorialPopUp;
    public bool IsUIOpened = true;

    private bool _isFirstPageActive;

    // Update is called once per frame
    void Update()
    {
        // Close panel with ESC key
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (_isFirstPageActive) {
                Next();
            }
        }
    }

    public void DisplayKitchenTutorial() {
        bool result = !KitchenTutorialPanel.activeSelf;

        if (result) {
            KitchenTutorialPanel.SetActive(true);
            KitchenTutorialPopUp.AnimateEnable();
        }
        else {
            KitchenTutorialPopUp.AnimateDisable();
        }

        // Records which branch ran, so Escape only advances while the first page was last opened.
        _isFirstPageActive = result;
    }

    public void DisplayForceKitchen() {
        bool result = !ForceKitchenPanel.activeSelf;
        ForceKitchenPanel.SetActive(result);
    }

    public void Next() {
        DisplayKitchenTutorial();
        DisplayForceKitchen();
    }

    public void GoToKitchen() {
        SoundManager.Instance.PlaySFX(ButtonClip);
        SceneController.Instance.MoveToKitchen();
    }
}
