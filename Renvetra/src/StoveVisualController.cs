/*
 * Drives one stove's visuals and relays player clicks as (Index, Type) events. Stove holds a
 * stove's saved cooking state. When StartCounting runs, the stove shows the result food's sprite
 * and borrows a TimerViewer, subscribing to that timer's events. When the timer finishes,
 * RemoveTimer starts the ready animations and unsubscribes. RemoveFood then hands the sprite to a
 * DishMover and clears it. A non-null CookedFood sprite marks a busy stove, and the press
 * animation is skipped while it is set.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class Stove
{
    public ObscuredBool IsAvailable = true;
    public ObscuredInt StartTime = 0;
    /// <summary>
    /// Starts at -1 when no recipe is assigned.
    /// </summary>
    public ObscuredInt RecipeId = -1;
    public ObscuredInt LastClick = 0;
    public ObscuredInt CookingTime = 0;
    public ObscuredBool AdsAvailable = false;
}

/// <summary>
/// Stove visual controller
/// </summary>
public class StoveVisualController : MonoBehaviour
{
    public int Index;
    public int Type;

    public GameObject Holder;
    public GameObject StoveImage;
    public SpriteRenderer CookedFood;
    public DishAnimator DishAnimator;
    public DishMover DishMover;
    public CharacterAnimator SmokeAnimator;
    public ButtonPressedAnimation PressAnimation;
    public BoxCollider2D Collider;

    public TimerViewer TimerViewer;

    public UnityEngine.Events.UnityAction<int, int> OnStoveClicked = delegate (int index, int type) { };
    public UnityEngine.Events.UnityAction<int, int> OnFinishClicked = delegate (int index, int type) { };
    public UnityEngine.Events.UnityAction<int, int> OnAdsClicked = delegate (int index, int type) { };

    /// <summary>
    /// Touches are ignored while the kitchen, player or diamond-shop UI is open; the latter two
    /// checks run only when those singletons exist.
    /// </summary>
    private void OnMouseDown()
    {
        if (KitchenUIController.Instance.IsUIOpened)
        {
            return;
        }

        if (PlayerUIController.Instance != null)
        {
            if (PlayerUIController.Instance.IsUIOpened)
            {
                return;
            }
        }

        if (DiamondShop.Instance != null)
        {
            if (DiamondShop.Instance.IsUIOpened)
            {
                return;
            }
        }

        // A stove that holds food, whether cooking or ready, plays no press animation.
        if(CookedFood.sprite != null)
        {
            return;
        }

        PressAnimation.Pressed();
    }

    private void OnMouseUp()
    {
        // Same sprite check as OnMouseDown, so Release is only called when Pressed could have run.
        if (CookedFood.sprite != null)
        {
            return;
        }

        PressAnimation.Release();
    }

    /// <summary>
    /// Unity calls this only when the release happens over the same collider that was pressed. It
    /// has no sprite check, so listeners also receive clicks on stoves that are cooking or ready.
    /// </summary>
    public void OnMouseUpAsButton()
    {
        if (KitchenUIController.Instance.IsUIOpened)
        {
            return;
        }

        if (PlayerUIController.Instance != null)
        {
            if (PlayerUIController.Instance.IsUIOpened)
            {
                return;
            }
        }

        if (DiamondShop.Instance != null)
        {
            if (DiamondShop.Instance.IsUIOpened)
            {
                return;
            }
        }

        OnStoveClicked(Index, Type);
    }

    /// <summary>
    /// Activate timer display
    /// </summary>
    private void OnEnable()
    {
        // TimerViewer is null while the stove is idle, so the check avoids calling it between
        // RemoveTimer and the next StartCounting.
        if(TimerViewer != null)
            TimerViewer.DisplayTimer(true);
    }

    /// <summary>
    /// Deactivate timer display
    /// </summary>
    private void OnDisable()
    {
        if (TimerViewer != null)
            TimerViewer.DisplayTimer(false);
    }

    /// <summary>
    /// Cooking and injecting timer view
    /// </summary>
    /// <param name="timer">timer object</param>
    /// <param name="time">total time for cooking normally</param>
    /// <param name="recipeId">cooked food id</param>
    /// <param name="startTime">start time</param>
    /// <param name="isAdsAvailable">is finish show ads</param>
    public void StartCounting(TimerViewer timer, int time, int recipeId, int startTime, bool isAdsAvailable)
    {
        // Follows recipe, then result id, then ingredient, then sprite id. A recipeId missing from
        // Recipes makes the dictionary indexer throw before any visual changes.
        int resultId = GameDataInitiator.Instance.RecipesList.Recipes[recipeId].FoodResultId;
        CookedFood.sprite = IngredientResourcesRepository.Instance.GetIngredientSprite(GameDataInitiator.Instance.IngredientsList.GetIngredient(resultId).SpriteId);
        SmokeAnimator.AnimateEmpty();
        DishAnimator.ResetPosition();

        TimerViewer = timer;
        // Copying the stove type onto the timer makes OnTimerFinished report which stove group
        // finished.
        TimerViewer.Type = Type;
        TimerViewer.gameObject.transform.position = CookedFood.gameObject.transform.position;
        // These three subscriptions are removed in RemoveTimer. Calling StartCounting twice
        // without a finish in between would add a second set to the timer.
        TimerViewer.OnTimerFinished += RemoveTimer;
        TimerViewer.OnFinishClicked += ClickFinish;
        TimerViewer.OnAdsClicked += ShowAds;
        TimerViewer.gameObject.SetActive(true);
        TimerViewer.Timer.SetActive(true);
        // Passing true selects the food-timer format, which always includes the hour field.
        TimerViewer.StartTimer(time, startTime, true, isAdsAvailable);
    }

    /// <summary>
    /// Remove cooked food and inject the food into mover
    /// </summary>
    /// <param name="dish">dish mover object</param>
    /// <param name="particle">particle object</param>
    public void RemoveFood(DishMover dish, DishParticleController particle)
    {
        DishMover = dish;
        // The dish starts at the food's position before it moves, so it appears to lift off the
        // stove.
        DishMover.gameObject.transform.position = CookedFood.gameObject.transform.position;
        DishMover.SetProperties();
        DishMover.DishIcon.sprite = CookedFood.sprite;
        DishMover.gameObject.SetActive(true);
        DishMover.StartMove();

        particle.gameObject.transform.position = CookedFood.gameObject.transform.position;
        particle.gameObject.SetActive(true);
        DishAnimator.StopBouncing();

        // Clearing the sprite marks the stove as free, so the press animation works again.
        CookedFood.sprite = null;
        SmokeAnimator.AnimateEmpty();
    }

    /// <summary>
    /// Removing timer and reset cooking animation
    /// </summary>
    /// <param name="timer">timer object</param>
    /// <param name="type">stove type</param>
    public void RemoveTimer(TimerViewer timer, int type)
    {
        DishAnimator.StartBouncing();
        SmokeAnimator.AnimateIdle();
        // Unsubscribes before the reference is dropped. Otherwise the pooled timer would keep
        // calling into this stove the next time it is reused.
        TimerViewer.OnTimerFinished -= RemoveTimer;
        TimerViewer.OnFinishClicked -= ClickFinish;
        TimerViewer.OnAdsClicked -= ShowAds;
        TimerViewer = null;
    }

    /// <summary>
    /// Calls when finish button clicked
    /// </summary>
    public void ClickFinish()
    {
        OnFinishClicked(Index, Type);
    }

    /// <summary>
    /// Calls when ads button clicked
    /// </summary>
    public void ShowAds()
    {
        OnAdsClicked(Index, Type);
    }
}
