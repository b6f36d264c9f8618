/*
 * Waits for player data to load, then creates and initializes a Restaurant. In the "Tavern" scene
 * it uses the restaurant's flags to start the current main order's intro dialogue, play its end
 * dialogue, or only place its customer. The dialogue id comes from IsMainFinished2, and the text
 * is fetched through localize keys named "DIALOGUE_MAIN_" or "DIALOGUE_TAP_" plus that id. If a UI
 * panel is open, the intro is put off through _isWaitingForEvent, which Update checks each frame
 * until the panels close. Every public method reads MyRestaurant, which stays null until IsLoaded
 * is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Renvetra.Localize;

public class OrderController : MonoBehaviour {

    #region Singleton
    private static OrderController _instance;
    /// <summary>
    /// Logs when no instance has registered, but still returns the field, so callers can get null.
    /// </summary>
    public static OrderController Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.Log("Restaurant Controller not init");
            }
            return _instance;
        }
    }
    #endregion

    public Restaurant MyRestaurant;

    public bool IsLoaded;

    /// <summary>
    /// Set when the main-order intro is due but cannot start yet, and again after an end scene;
    /// Update clears it.
    /// </summary>
    private bool _isWaitingForEvent;

    #region MonoBehaviour
    /// <summary>
    /// The first instance registers itself. A later one destroys only this component, not its
    /// GameObject.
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
            Destroy(this);
        }
    }

    /// <summary>
    /// Clears the static reference only for the registered instance, so a destroyed duplicate
    /// leaves the live one in place.
    /// </summary>
    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
    #endregion

    // Use this for initialization
    void Start () {
        StartCoroutine(WaitGameData());

    }
    private IEnumerator WaitGameData()
    {
        // The Restaurant is built only after player data reports loaded. IsLoaded is set after
        // Init, so anything polling it sees a ready restaurant.
        yield return new WaitUntil(() => PlayerDataController.Instance.IsLoaded);
        MyRestaurant = new Restaurant();
        MyRestaurant.Init();
        IsLoaded = true;

        if (SceneLoader.Instance.SceneName == "Tavern")
        {
            // MainOrderId is cast to int and used as an index into MainOrders.
            Order mainOrder = GameDataInitiator.Instance.OrderList.MainOrders[(int)MyRestaurant.MainOrderId];

            // If the main order is not triggered, its intro plays. Otherwise the code plays the
            // end scene or only sets up the customer.
            if (!MyRestaurant.IsMainTriggered)
            {
                if (PlayerUIController.Instance.IsUIOpened || TavernUIController.Instance.IsUIOpened)
                {
                    _isWaitingForEvent = true;
                }
                else
                {
                    int dialogId;

                    // For example, with IsMainFinished2 true and FinalDialogId 3, the keys are
                    // DIALOGUE_MAIN_3 and DIALOGUE_TAP_3.
                    if (MyRestaurant.IsMainFinished2)
                    {
                        dialogId = (int)mainOrder.FinalDialogId;
                    }
                    else
                    {
                        dialogId = (int)mainOrder.DialogId;
                    }
                    // Enum.Parse throws ArgumentException if LocalizeKey has no member with the
                    // built name.
                    LocalizeKey dialogAsKey = (LocalizeKey)System.Enum.Parse(typeof(LocalizeKey),
                    "DIALOGUE_MAIN_" + dialogId);
                    List<ParsedDialogue> dialogues = DialogueParser.ParseDialogue(Localize.Get(dialogAsKey));
                    // TriggerMainOrder is subscribed before StartEvent, so it runs when the intro
                    // event reports it has finished.
                    MainOrderEventController.Instance.OnEventFinished += MyRestaurant.TriggerMainOrder;

                    dialogAsKey = (LocalizeKey)System.Enum.Parse(typeof(LocalizeKey),
                    "DIALOGUE_TAP_" + dialogId);
                    MainOrderEventController.Instance.StartEvent(dialogues, (int)mainOrder.CustomerId, dialogId,
                        Localize.Get(dialogAsKey));

                }
            }
            else
            {
                // When the main order has reached its end, the closing dialogue plays, and
                // CompleteEndScene handles the rest.
                if (MyRestaurant.IsMainEnd)
                {
                    int endDialogId;
                    if (MyRestaurant.IsMainFinished2)
                    {
                        endDialogId = (int)mainOrder.FinalEndDialogId;
                    }
                    else
                    {
                        endDialogId = (int)mainOrder.EndDialogId;
                    }
					LocalizeKey dialogAsKey = (LocalizeKey)System.Enum.Parse(typeof(LocalizeKey),
						"DIALOGUE_MAIN_" + endDialogId);
					List<ParsedDialogue> dialogues = DialogueParser.ParseDialogue(Localize.Get(dialogAsKey));

                    // CompleteEndScene unsubscribes itself, so it runs once for each end event.
                    MainOrderEventController.Instance.OnEventFinished += CompleteEndScene;

                    MainOrderEventController.Instance.StartEndEvent(dialogues, (int)mainOrder.CustomerId);
                    
                }
                else
                {
                    // Triggered but not ended: only the customer and its tap text are set up, and
                    // no dialogue event starts.
                    int dialogId;

                    if (MyRestaurant.IsMainFinished2)
                    {
                        dialogId = (int)mainOrder.FinalDialogId;
                    }
                    else
                    {
                        dialogId = (int)mainOrder.DialogId;
                    }
					LocalizeKey dialogAsKey = (LocalizeKey)System.Enum.Parse(typeof(LocalizeKey),
						"DIALOGUE_TAP_" + dialogId);

					MainOrderEventController.Instance.SetupCustomer((int)mainOrder.CustomerId, dialogId,
                        Localize.Get(dialogAsKey));
                }
            }
        }
    }

    /// <summary>
    /// Retries a deferred intro once both UI panels are closed. Leaving the Tavern, or finding the
    /// main order already triggered, clears the flag without starting anything.
    /// </summary>
    void Update()
    {
        if (_isWaitingForEvent)
        {
            if (SceneLoader.Instance.SceneName == "Tavern")
            {
                if (!PlayerUIController.Instance.IsUIOpened && !TavernUIController.Instance.IsUIOpened)
                {
                    if (!MyRestaurant.IsMainTriggered)
                    {
                        _isWaitingForEvent = false;
                        Order mainOrder = GameDataInitiator.Instance.OrderList.MainOrders[(int)MyRestaurant.MainOrderId];
                        int dialogId;

                        if (MyRestaurant.IsMainFinished2)
                        {
                            dialogId = (int)mainOrder.FinalDialogId;
                        }
                        else
                        {
                            dialogId = (int)mainOrder.DialogId;
                        }

						LocalizeKey dialogAsKey = (LocalizeKey)System.Enum.Parse(typeof(LocalizeKey),
							"DIALOGUE_MAIN_" + dialogId);
                        List<ParsedDialogue> dialogues = DialogueParser.ParseDialogue(Localize.Get(dialogAsKey));
                        MainOrderEventController.Instance.OnEventFinished += MyRestaurant.TriggerMainOrder;
						dialogAsKey = (LocalizeKey)System.Enum.Parse(typeof(LocalizeKey),
							"DIALOGUE_TAP_" + dialogId);
                        MainOrderEventController.Instance.StartEvent(dialogues, (int)mainOrder.CustomerId, dialogId,
                            Localize.Get(dialogAsKey));
                    }
                    else
                    {
                        _isWaitingForEvent = false;
                    }
                }
            }
            else
            {
                _isWaitingForEvent = false;
            }
        }
    }
        
    #region CVariable

    /// <summary>
    /// The viewer slot is cleared only when CompleteSideOrder returns true.
    /// </summary>
    public void CompleteSubOrder(int index)
    {
        if (MyRestaurant.CompleteSideOrder(index))
        {
            KitchenUIController.Instance.OrdersViewer.ClearSubOrder(index);
        }
    }

    public void CompleteMainOrder()
    {
        MyRestaurant.CompleteMainOrder();
    }

    public bool IsMainOrderAvailable()
    {
        return MyRestaurant.IsMainTriggered;
    }

    public void InitiateEndEvent()
    {
        MyRestaurant.SetEnd();
    }
    #endregion

    

    #region SaveLoad
    void OnApplicationQuit()
    {
        MyRestaurant.Save();
    }
    #endregion

    #region EventListener
    /// <summary>
    /// The gift is read before TriggerEndScene and CompleteMainOrder change the restaurant's state.
    /// </summary>
    private void CompleteEndScene()
    {
        MainOrderEventController.Instance.OnEventFinished -= CompleteEndScene;
        int recipeId = MyRestaurant.GetRecipeGift();
        // The gift panel shows only if Recipes contains the id. The scene still ends and the order
        // still completes either way.
        if (GameDataInitiator.Instance.RecipesList.Recipes.ContainsKey(recipeId))
        {
            Recipe recipe = GameDataInitiator.Instance.RecipesList.GetRecipe(recipeId);
            TavernUIController.Instance.RecipeGiftViewer.UpdateRecipe(recipe);
            TavernUIController.Instance.DisplayRecipeGift();
        }
        MyRestaurant.TriggerEndScene();
        CompleteMainOrder();
        // After 0.5 seconds the flag is set, so Update may start the intro of whatever main order
        // MyRestaurant then holds.
        StartCoroutine(WaitForMainEvent());
    }
    private IEnumerator WaitForMainEvent()
    {
        yield return new WaitForSeconds(0.5f);
        _isWaitingForEvent = true;
    }
    #endregion
}
