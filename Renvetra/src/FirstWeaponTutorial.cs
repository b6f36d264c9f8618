/*
 * Runs a two-page first-weapon tutorial: an animated pop-up, then the forced-dungeon panel. Next
 * toggles both, so calling it while the first page is open closes that page and shows the dungeon
 * panel; Escape does the same. GoToSelectionFloor plays a click and moves to the tutorial floor
 * selection.
 */
using UnityEngine;

public class FirstWeaponTutorial : MonoBehaviour
{
    public AudioClip ButtonClip;
    public GameObject FirstWeaponPanel;
    public GameObject ForceDungeonPanel;
    public PopUpAnimator FirstWeaponPopUp;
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

    public void DisplayFirstWeapon() {
        bool result = !FirstWeaponPanel.activeSelf;

        if (result) {
            FirstWeaponPanel.SetActive(true);
            FirstWeaponPopUp.AnimateEnable();
        }
        else {
            FirstWeaponPopUp.AnimateDisable();
        }

        // Records which branch ran, so Escape only advances while the first page was last opened.
        _isFirstPageActive = result;
    }

    public void DisplayForceDungeon() {
        bool result = !ForceDungeonPanel.activeSelf;
        ForceDungeonPanel.SetActive(result);
    }

    public void Next() {
        DisplayFirstWeapon();
        DisplayForceDungeon();
    }

    public void GoToSelectionFloor() {
        SoundManager.Instance.PlaySFX(ButtonClip);
        SceneController.Instance.MoveToTutorialFloorSelection();
    }
}
