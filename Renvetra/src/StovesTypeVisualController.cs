/*
 * Switches the kitchen between its four stove groups, where each group has a tab button, a
 * notification badge and a first-time tutorial. Each Show method follows the same steps. It
 * refreshes the recipe list when its group was hidden, then shows only that group and disables
 * only its own button. It then plays the StovesMover pop animation, clears its badge, and loads
 * its tutorial while the matching local-storage flag is not 1. ShowNotif has the same parameters
 * as TimerViewer.OnTimerFinished and lights the badge of a group that is not on screen.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stoves type visual controller
/// </summary>
public class StovesTypeVisualController : MonoBehaviour
{
    public GameObject BoilStoves;
    public GameObject CookStoves;
    public GameObject ProcessStoves;
    public GameObject OtherStoves;

    public GameObject BoilButtonObj;
    public GameObject CookButtonObj;
    public GameObject ProcessButtonObj;
    public GameObject OtherButtonObj;

    public Button BoilButton;
    public Button CookButton;
    public Button ProcessButton;
    public Button OtherButton;

    public GameObject BoilNotif;
    public GameObject CookNotif;
    public GameObject ProcessNotif;
    public GameObject OtherNotif;

    public StovesMover Mover;

    #region Public Methods
    /// <summary>
    /// Select Boil Stove
    /// </summary>
    public void ShowBoil()
    {
        // Reading activeSelf before the SetActive calls below tells whether this is a real switch.
        // Reselecting the current tab then skips the recipe-list rebuild.
        if (!BoilStoves.activeSelf)
        {
            KitchenUIController.Instance.PlayerRecipeViewer.UpdateRecipeList((int)BusinessData.StoveType.Boil);
        }

        BoilStoves.SetActive(true);
        CookStoves.SetActive(false);
        ProcessStoves.SetActive(false);
        OtherStoves.SetActive(false);

        // The current tab's button is disabled, so it cannot be pressed again while selected.
        BoilButton.interactable = false;
        CookButton.interactable = true;
        ProcessButton.interactable = true;
        OtherButton.interactable = true;

        // Runs even when the group was already shown, so reselecting replays the pop animation.
        Mover.Animate((int)BusinessData.StoveType.Boil);

        if(BoilNotif.activeSelf)
            BoilNotif.SetActive(false);

        // The tutorial loads on every selection until something stores 1 under this key.
        bool done = LocalStorageRepository.GetInt("mr_boil_tutorial", 0) == 1;

        if (!done)
        {
            KitchenUIController.Instance.KitchenTutorial.LoadBoilTutorial();
        }
    }

    /// <summary>
    /// Select Cook Stove
    /// </summary>
    public void ShowCook()
    {
        if (!CookStoves.activeSelf)
        {
            KitchenUIController.Instance.PlayerRecipeViewer.UpdateRecipeList((int)BusinessData.StoveType.Cook);
        }

        BoilStoves.SetActive(false);
        CookStoves.SetActive(true);
        ProcessStoves.SetActive(false);
        OtherStoves.SetActive(false);

        BoilButton.interactable = true;
        CookButton.interactable = false;
        ProcessButton.interactable = true;
        OtherButton.interactable = true;

        Mover.Animate((int)BusinessData.StoveType.Cook);

        if(CookNotif.activeSelf)
            CookNotif.SetActive(false);

        // The cook group uses the "mr_grill_tutorial" key and LoadGrillTutorial, not names based
        // on "cook".
        bool done = LocalStorageRepository.GetInt("mr_grill_tutorial", 0) == 1;

        if (!done)
        {
            KitchenUIController.Instance.KitchenTutorial.LoadGrillTutorial();
        }
    }

    /// <summary>
    /// Select Process Stove
    /// </summary>
    public void ShowProcess()
    {
        if (!ProcessStoves.activeSelf)
        {
            KitchenUIController.Instance.PlayerRecipeViewer.UpdateRecipeList((int)BusinessData.StoveType.Process);
        }

        BoilStoves.SetActive(false);
        CookStoves.SetActive(false);
        ProcessStoves.SetActive(true);
        OtherStoves.SetActive(false);

        BoilButton.interactable = true;
        CookButton.interactable = true;
        ProcessButton.interactable = false;
        OtherButton.interactable = true;

        Mover.Animate((int)BusinessData.StoveType.Process);

        if (ProcessNotif.activeSelf)
            ProcessNotif.SetActive(false);

        bool done = LocalStorageRepository.GetInt("mr_process_tutorial", 0) == 1;

        if (!done)
        {
            KitchenUIController.Instance.KitchenTutorial.LoadProcessTutorial();
        }
    }

    /// <summary>
    /// Select Other Stove
    /// </summary>
    public void ShowOther()
    {
        if (!OtherStoves.activeSelf)
        {
            KitchenUIController.Instance.PlayerRecipeViewer.UpdateRecipeList((int)BusinessData.StoveType.Others);
        }

        BoilStoves.SetActive(false);
        CookStoves.SetActive(false);
        ProcessStoves.SetActive(false);
        OtherStoves.SetActive(true);

        BoilButton.interactable = true;
        CookButton.interactable = true;
        ProcessButton.interactable = true;
        OtherButton.interactable = false;

        Mover.Animate((int)BusinessData.StoveType.Others);

        if (OtherNotif.activeSelf)
            OtherNotif.SetActive(false);

        bool done = LocalStorageRepository.GetInt("mr_other_tutorial", 0) == 1;

        if (!done)
        {
            KitchenUIController.Instance.KitchenTutorial.LoadOtherTutorial();
        }
    }
    #endregion

    /// <summary>
    /// The timer argument is ignored. A group already on screen gets no badge; the badge is hidden
    /// again when that group's Show method runs.
    /// </summary>
    public void ShowNotif(TimerViewer timer, int type)
    {
        if(type == (int)BusinessData.StoveType.Boil)
        {
            if(!BoilStoves.activeSelf)
            {
                BoilNotif.SetActive(true);
            }
        }
        else if (type == (int)BusinessData.StoveType.Cook)
        {
            if (!CookStoves.activeSelf)
            {
                CookNotif.SetActive(true);
            }
        }
        else if (type == (int)BusinessData.StoveType.Process)
        {
            if (!ProcessStoves.activeSelf)
            {
                ProcessNotif.SetActive(true);
            }
        }
        else if (type == (int)BusinessData.StoveType.Others)
        {
            if (!OtherStoves.activeSelf)
            {
                OtherNotif.SetActive(true);
            }
        }
    }
}
