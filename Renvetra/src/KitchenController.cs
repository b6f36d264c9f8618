using System.Collections;
using UnityEngine;

/// <summary>
/// Kitchen scene singleton: owns the saved Kitchen and links its stoves (0 boil, 1 cook, 2 process,
/// 3 other) to the stove visuals, their timers and the dishes collected from them.
/// </summary>
public class KitchenController : MonoBehaviour
{
    #region Singleton
    private static KitchenController _instance;
    public static KitchenController Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.Log("Kitchen Controller not init");
            }
            return _instance;
        }
    }
    #endregion

    public Kitchen MyKitchen;
    public StovesTypeVisualController StovesTypeController;

    // Stove slots of each type in the scene; the first Quantity of them are unlocked.
    public StoveVisualController[] BoilStoves;
    public StoveVisualController[] CookStoves;
    public StoveVisualController[] ProcessStoves;
    public StoveVisualController[] OtherStoves;

    public ObjectPool TimerPool;
    public ObjectPool DishPool;
    public ObjectPool ParticlePool;

    public bool IsLoaded;

    private int _stoveType;
    // The empty stove a recipe is being chosen for; -1 when none is.
    private int _cookIndex = -1;
    private int _finishIndex;
    private int _finishType;
    private int _adsIndex;
    private int _adsType;

    #region MonoBehaviour
    void Awake()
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

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
        // A video still playing when the kitchen closes finishes nothing.
        if (MyAds.Instance != null)
        {
            MyAds.Instance.OnRewardedFinish -= AdsWatched;
        }
    }

    IEnumerator Start()
    {
        yield return new WaitUntil(() => PlayerDataController.Instance.IsLoaded);

        MyKitchen = new Kitchen();
        MyKitchen.Init();
        MyKitchen.OnCookingStarted += CookingStarted;

        AssignStoves(BoilStoves, 0);
        AssignStoves(CookStoves, 1);
        AssignStoves(ProcessStoves, 2);
        AssignStoves(OtherStoves, 3);
        UpdateStoves();

        // Timers of dishes still cooking from an earlier visit start again.
        MyKitchen.Refresh();
        IsLoaded = true;

        // The tavern's shortcuts open the kitchen on its inventory or its orders, once.
        if (LocalStorageRepository.GetInt("mr_sc_invent", 0) == 1)
        {
            LocalStorageRepository.SetInt("mr_sc_invent", 0);
            KitchenUIController.Instance.DisplayInventory();
        }
        if (LocalStorageRepository.GetInt("mr_sc_order", 0) == 1)
        {
            LocalStorageRepository.SetInt("mr_sc_order", 0);
            KitchenUIController.Instance.ShowOrderPanel();
        }

        // Reaching the kitchen ends the tavern's kitchen tutorial; the first visit walks through a
        // first cook.
        LocalStorageRepository.SetInt("mr_kitchen_tutorial", 1);
        if (LocalStorageRepository.GetInt("mr_first_cook_tutorial", 0) == 0)
        {
            KitchenTutorialController.Instance.LoadFirstCookTutorial();
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Cooks on the stove chosen last; a recipe whose ingredients are short is refused.
    /// </summary>
    public void StartCooking(int recipeId, int type)
    {
        if (_cookIndex < 0)
            return;

        int index = _cookIndex;
        if (!MyKitchen.Cook(recipeId, index, type))
        {
            Debug.Log("Not enough ingredients for recipe " + recipeId);
            return;
        }
        _cookIndex = -1;
        PlayerDataController.Instance.RecipeNotif.CookRecipe(recipeId);

        if (LocalStorageRepository.GetInt("mr_cook_tutorial", 0) == 0)
        {
            KitchenTutorialController.Instance.LoadCookTutorial(index, type);
        }
    }

    /// <summary>
    /// Cooks on the stove chosen last whatever the stock; the missing part is paid by the caller.
    /// </summary>
    public void ForceCook(int recipeId, int type)
    {
        if (_cookIndex < 0)
            return;

        if (MyKitchen.ForceCook(recipeId, _cookIndex, type))
        {
            _cookIndex = -1;
            PlayerDataController.Instance.RecipeNotif.CookRecipe(recipeId);
        }
    }

    /// <summary>
    /// Finishes the stove whose finish button was pressed, after paying.
    /// </summary>
    public void FinishCooking()
    {
        FinishCooking(_finishIndex, _finishType);

        if (KitchenUIController.Instance.FinishCookPanel.activeSelf)
        {
            KitchenUIController.Instance.DisplayFinishCook();
        }
    }

    /// <summary>
    /// The dish is done at once: its timer ends on its next frame and the dish waits on the stove.
    /// </summary>
    public void FinishCooking(int index, int type)
    {
        if (MyKitchen.CheckStove(index, type))
            return;

        MyKitchen.InstantFinish(index, type);

        StoveVisualController[] stoves = GetStoves(type);
        if (stoves[index].TimerViewer != null)
        {
            stoves[index].TimerViewer.UpdateStartTime(1);
        }
    }

    public int GetStoveType()
    {
        return _stoveType;
    }

    /// <summary>
    /// The stove type that buying a stove applies to; the type tabs set it beside showing their
    /// stoves.
    /// </summary>
    public void SetStoveType(int type)
    {
        _stoveType = type;
    }

    public int GetFinishIndex()
    {
        return _finishIndex;
    }

    public int GetFinishType()
    {
        return _finishType;
    }

    /// <summary>
    /// Shows the unlocked stoves of every type and hides the rest.
    /// </summary>
    public void UpdateStoves()
    {
        ShowStoves(BoilStoves, MyKitchen.BoilQuantity);
        ShowStoves(CookStoves, MyKitchen.CookQuantity);
        ShowStoves(ProcessStoves, MyKitchen.ProcessQuantity);
        ShowStoves(OtherStoves, MyKitchen.OtherQuantity);

        KitchenUIController.Instance.RefreshPrices();
    }

    /// <summary>
    /// True when every stove slot of the type is bought, so no more can be added.
    /// </summary>
    public bool CheckAllStovesUnlocked(int type)
    {
        return GetQuantity(type) >= GetStoves(type).Length;
    }

    public void OpenRecipeFromHint(int stoveIndex, int type)
    {
        ChooseStove(stoveIndex, type);
    }

    /// <summary>
    /// First cook: only the first boil stove is shown.
    /// </summary>
    public void ForceOneStoveActive()
    {
        for (int i = 0; i < BoilStoves.Length; i++)
        {
            BoilStoves[i].gameObject.SetActive(i == 0);
        }
    }

    /// <summary>
    /// First cook: the boil stoves are hidden while the first order is served, until UpdateStoves.
    /// </summary>
    public void DeactivateAllBoilStove()
    {
        for (int i = 0; i < BoilStoves.Length; i++)
        {
            BoilStoves[i].gameObject.SetActive(false);
        }
    }
    #endregion

    #region Private Methods
    void AssignStoves(StoveVisualController[] stoves, int type)
    {
        for (int i = 0; i < stoves.Length; i++)
        {
            stoves[i].Index = i;
            stoves[i].Type = type;
            stoves[i].OnStoveClicked += StoveClicked;
            stoves[i].OnFinishClicked += FinishClicked;
            stoves[i].OnAdsClicked += AdsClicked;
        }
    }

    static void ShowStoves(StoveVisualController[] stoves, int quantity)
    {
        for (int i = 0; i < stoves.Length; i++)
        {
            stoves[i].gameObject.SetActive(i < quantity);
        }
    }

    StoveVisualController[] GetStoves(int type)
    {
        if (type == 0)
            return BoilStoves;
        if (type == 1)
            return CookStoves;
        if (type == 2)
            return ProcessStoves;
        return OtherStoves;
    }

    Stove[] GetKitchenStoves(int type)
    {
        if (type == 0)
            return MyKitchen.BoilStoves;
        if (type == 1)
            return MyKitchen.CookStoves;
        if (type == 2)
            return MyKitchen.ProcessStoves;
        return MyKitchen.OtherStoves;
    }

    int GetQuantity(int type)
    {
        if (type == 0)
            return MyKitchen.BoilQuantity;
        if (type == 1)
            return MyKitchen.CookQuantity;
        if (type == 2)
            return MyKitchen.ProcessQuantity;
        return MyKitchen.OtherQuantity;
    }

    /// <summary>
    /// An empty stove opens the recipe list for it.
    /// </summary>
    void ChooseStove(int index, int type)
    {
        _cookIndex = index;
        KitchenUIController.Instance.DisplayPlayerRecipe();
    }

    /// <summary>
    /// An empty stove opens the recipe list; a stove whose dish is done gives the dish to the
    /// inventory; a stove still cooking does nothing.
    /// </summary>
    void StoveClicked(int index, int type)
    {
        if (!IsLoaded)
            return;

        if (GetKitchenStoves(type)[index].IsAvailable)
        {
            ChooseStove(index, type);
            return;
        }

        if (MyKitchen.GetFood(index, type) == -1)
            return;

        DishMover dish = DishPool.GetPooledObject().GetComponent<DishMover>();
        dish.OnMovedIn += DishMovedIn;
        DishParticleController particle = ParticlePool.GetPooledObject().GetComponent<DishParticleController>();
        particle.OnFinishedPlaying += ParticleFinished;
        GetStoves(type)[index].RemoveFood(dish, particle);

        // The tutorial hook is one-shot: it is null once its handler has run.
        var serveOrder = KitchenTutorialController.Instance.StartForceServeOrder;
        if (serveOrder != null)
        {
            serveOrder(index, type);
        }
    }

    void FinishClicked(int index, int type)
    {
        _finishIndex = index;
        _finishType = type;
        KitchenUIController.Instance.DisplayFinishCook();
    }

    /// <summary>
    /// A rewarded video finishes the stove; the timer shows the button only for stoves cooked with
    /// AdsAvailable.
    /// </summary>
    void AdsClicked(int index, int type)
    {
        if (!MyAds.Instance.IsRewardedReady())
            return;

        _adsIndex = index;
        _adsType = type;
        MyAds.Instance.OnRewardedFinish += AdsWatched;
        MyAds.Instance.ShowRewarded(MyAds.AdsType.Kitchen);
    }

    void AdsWatched(MyAds.AdsType adsType)
    {
        if (adsType != MyAds.AdsType.Kitchen)
            return;

        MyAds.Instance.OnRewardedFinish -= AdsWatched;
        FinishCooking(_adsIndex, _adsType);
    }

    /// <summary>
    /// The event gives no stove type, so the type is the array the stove belongs to.
    /// </summary>
    void CookingStarted(int index, int time, Stove stove)
    {
        int type = 0;
        for (int t = 0; t < 4; t++)
        {
            Stove[] kitchenStoves = GetKitchenStoves(t);
            if (index < kitchenStoves.Length && ReferenceEquals(kitchenStoves[index], stove))
            {
                type = t;
                break;
            }
        }

        StoveVisualController[] stoves = GetStoves(type);
        TimerViewer timer = TimerPool.GetPooledObject().GetComponent<TimerViewer>();
        timer.OnTimerFinished += TimerFinished;
        stoves[index].StartCounting(timer, time, stove.RecipeId, stove.StartTime, stove.AdsAvailable);

        // Stoves of a hidden type keep counting with their timer hidden until the type is shown.
        if (!stoves[index].gameObject.activeInHierarchy)
        {
            timer.DisplayTimer(false);
        }
    }

    void TimerFinished(TimerViewer timer, int type)
    {
        timer.OnTimerFinished -= TimerFinished;
        StovesTypeController.ShowNotif(timer, type);
        TimerPool.ReturnPooledObject();
    }

    void DishMovedIn(DishMover dish)
    {
        dish.OnMovedIn -= DishMovedIn;
        DishPool.ReturnPooledObject();
    }

    void ParticleFinished(DishParticleController particle)
    {
        particle.OnFinishedPlaying -= ParticleFinished;
        ParticlePool.ReturnPooledObject();
    }
    #endregion
}
