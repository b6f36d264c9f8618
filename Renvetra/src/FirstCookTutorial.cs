/*
 * Guides the player through the first cook as a chain of forced steps. Each Display method toggles
 * one panel, opening it when closed and closing it when open, and sets IsPointer to match;
 * KitchenTutorialController reads IsPointer and IsUIOpened. The Choose methods do the kitchen
 * action for the player and toggle panels to move on: stove, recipe, finished food once the cook
 * tutorial closes, then order and serve, which are opened from KitchenTutorialController.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.EventSystems;

public class FirstCookTutorial : MonoBehaviour
{
    KitchenController _kitchenControl;
    KitchenUIController _kitchenUIControl;
    bool _isFirstPageActive;

    public AudioClip ButtonClip;

    public GameObject IntroductionPanel;
    public GameObject ForceChooseStovePanel;
    public GameObject ForceChooseRecipePanel;
    public GameObject ForceChooseFinishedFoodPanel;
    public GameObject ForceChooseOrderPanel;
    public GameObject ForceServePanel;
    public PopUpAnimator IntroductionPopUp;

    public bool IsUIOpened;

    public bool IsPointer;

    int _popUpCounter;

    IEnumerator Start()
    {
        _kitchenControl = KitchenController.Instance;
        _kitchenUIControl = KitchenUIController.Instance;

        // The handler removes itself on its first call, so the finished-food step is opened once.
        yield return new WaitUntil(() => CookTutorial.Instance != null);

        CookTutorial.Instance.OnTutorialClosed += OnCookTutorialClosed;

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (IntroductionPanel.activeSelf)
            {
                CloseTutorial();
            }
        }
    }

    public void DisplayIntroduction()
    {
        // Opening activates the panel before animating it in; closing only starts AnimateDisable
        // and does not deactivate the panel here.
        var active = !IntroductionPanel.activeSelf;
        if (active)
        {
            IntroductionPanel.SetActive(active);
            IntroductionPopUp.AnimateEnable();
        }
        else
        {
            IntroductionPopUp.AnimateDisable();
        }
        IsUIOpened = active;

        // ForceOneStoveActive runs whether the introduction opened or closed.
        _kitchenControl.ForceOneStoveActive();
    }

    public void DisplayForceChooseStove()
    {
        var active = !ForceChooseStovePanel.activeSelf;
        ForceChooseStovePanel.SetActive(active);

        IsPointer = active;
    }

    public void DisplayForceChooseRecipe()
    {
        var active = !ForceChooseRecipePanel.activeSelf;
        ForceChooseRecipePanel.SetActive(active);
        IsPointer = active;
    }

    public void DisplayForceFinishedFood()
    {
        var active = !ForceChooseFinishedFoodPanel.activeSelf;
        ForceChooseFinishedFoodPanel.SetActive(active);
        IsPointer = active;
    }

    public void DisplayForceChooseOrder()
    {
        var active = !ForceChooseOrderPanel.activeSelf;
        ForceChooseOrderPanel.SetActive(active);

        _kitchenControl.DeactivateAllBoilStove();
        IsPointer = active;
    }

    public void DisplayForceServe()
    {
        var active = !ForceServePanel.activeSelf;
        ForceServePanel.SetActive(active);
        IsPointer = active;
    }

    public void ChooseStove()
    {
        _kitchenControl.BoilStoves[0].OnMouseUpAsButton();
        // Both calls toggle, so the step advances only if the stove panel is open and the recipe
        // panel is closed.
        DisplayForceChooseStove();
        DisplayForceChooseRecipe();
    }

    public void ChooseRecipe()
    {
        _kitchenUIControl.PlayerRecipeViewer.DoCook(0);
        DisplayForceChooseRecipe();
    }

    public void ChooseFinishedFood()
    {
        DisplayForceFinishedFood();
        // Overrides the false that the toggle just set, keeping IsPointer true after the panel
        // closes.
        IsPointer = true;
    }

    public void ChooseOrder()
    {
        DisplayForceChooseOrder();
        _kitchenUIControl.ShowOrderPanel();
    }

    public void ChooseServe()
    {
        DisplayForceServe();
        // Once this is 1, KitchenTutorialController.ServeOrder no longer treats an order as the
        // first.
        LocalStorageRepository.SetInt("mr_first_order_tutorial", 1);
        _kitchenUIControl.OrdersViewer.MainOrder.CompleteOrder();
        IsPointer = false;
    }

    public void CloseTutorial()
    {
        SoundManager.Instance.PlaySFX(ButtonClip);

        DisplayIntroduction();
        // Stove step and boil view are set up only when a kitchen exists; the stove panel is
        // toggled only if it is closed.
        if (KitchenController.Instance != null)
        {
            if (!ForceChooseStovePanel.activeSelf)
            {
                DisplayForceChooseStove();
            }

            _kitchenControl.StovesTypeController.ShowBoil();
        }
    }

    void OnCookTutorialClosed(int index, int type)
    {
        CookTutorial.Instance.OnTutorialClosed -= OnCookTutorialClosed;

        DisplayForceFinishedFood();
    }


}
