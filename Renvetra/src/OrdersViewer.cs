/*
 * Start waits for the order data to load, then wires each card's click, hint and customer-left
 * events and listens for ingredient changes. Card contents are looked up each time from the
 * restaurant's current order and customer ids in the catalogue lists. For a side order,
 * CompleteSideOrder hands the work to OrderController. ClearSubOrder moves that customer out, and
 * the card's customer-finish event reaches NextCustomer, which loads the new order. The main card
 * is rebuilt by MainCustomerLeft after its customer walks out.
 */
using System;
using System.Collections;
using Renvetra.Localize;
using UnityEngine;

/// <summary>
/// The kitchen's order cards: the main order, once the tavern has triggered it, and one card per
/// side order. Serving a side order pays at once and brings a new customer; serving the main order
/// sends its customer home and leaves the payment to the tavern's end scene.
/// </summary>
public class OrdersViewer : MonoBehaviour
{
    public OrderItemViewer MainOrder;
    public OrderItemViewer[] SideOrders;

    /// <summary>
    /// Set only after Start has wired every event. It keeps RefreshView from running earlier and
    /// OnDestroy from unsubscribing a handler never added.
    /// </summary>
    private bool _isEventAssigned;

    IEnumerator Start()
    {
        // The restaurant's ids and the catalogue lists are not usable before OrderController
        // reports loaded.
        yield return new WaitUntil(() => OrderController.Instance.IsLoaded);

        MainOrder.IsMainOrder = true;
        MainOrder.OnOrderClicked += CompleteMainOrder;
        MainOrder.OnHintClicked += ShowHint;
        MainOrder.OnCustomerFinish += MainCustomerLeft;

        for (int i = 0; i < SideOrders.Length; i++)
        {
            // Index lets a card's events report its slot, which selects SideOrderId and
            // SideCustomerId entries.
            SideOrders[i].Index = i;
            SideOrders[i].IsMainOrder = false;
            SideOrders[i].OnOrderClicked += CompleteSideOrder;
            SideOrders[i].OnHintClicked += ShowHint;
            SideOrders[i].OnCustomerFinish += NextCustomer;
        }

        // Ingredient changes only update quantities and buttons; they do not rebuild the cards.
        PlayerDataController.Instance.Inventory.OnIngredientsChanged += RefreshStock;
        _isEventAssigned = true;

        RefreshView();
    }

    void OnDestroy()
    {
        // The controller may already be gone at teardown, so its presence is checked before
        // unsubscribing.
        if (_isEventAssigned && PlayerDataController.Instance != null)
        {
            PlayerDataController.Instance.Inventory.OnIngredientsChanged -= RefreshStock;
        }
    }

    public void RefreshView()
    {
        if (!_isEventAssigned)
            return;

        SetMainOrder();
        for (int i = 0; i < SideOrders.Length; i++)
        {
            SetSideOrder(i);
        }
    }

    /// <summary>
    /// The served side order's customer leaves; NextCustomer brings the new one.
    /// </summary>
    public void ClearSubOrder(int index)
    {
        SideOrders[index].ClearFood();
        SideOrders[index].MoveOutCustomer();
    }

    #region Private Methods
    Restaurant MyRestaurant
    {
        get { return OrderController.Instance.MyRestaurant; }
    }

    bool IsMainOrderWaiting()
    {
        // The main order must be available and not yet ended.
        return OrderController.Instance.IsMainOrderAvailable() && !MyRestaurant.IsMainEnd;
    }

    void SetMainOrder()
    {
        bool isWaiting = IsMainOrderWaiting();
        MainOrder.MainOrderData.SetActive(isWaiting);
        // The card shows either the order data or the notice text, never both.
        MainOrder.MainOrderNotifText.SetActive(!isWaiting);

        if (isWaiting)
        {
            Order order = GameDataInitiator.Instance.OrderList.MainOrders[MyRestaurant.MainOrderId];
            SetOrder(MainOrder, order, order.CustomerId);
        }
        else
        {
            MainOrder.DeactivateButtons(true);
        }
    }

    void SetSideOrder(int index)
    {
        // The slot's order and customer come from separate arrays, so the same order can arrive
        // with different customers.
        Order order = GameDataInitiator.Instance.OrderList.SideOrders[MyRestaurant.SideOrderId[index]];
        SetOrder(SideOrders[index], order, MyRestaurant.SideCustomerId[index]);
    }

    void SetOrder(OrderItemViewer viewer, Order order, int customerId)
    {
        viewer.OrderId = order.Id;
        // The card is named after the customer: customer 7 uses key "CUST_NAME_7".
        viewer.OrderName.SetKey("CUST_NAME_" + customerId);
        viewer.ExpText.text = order.Exp + string.Empty;
        viewer.PriceText.text = order.Price + string.Empty;

        // Slots past the order's ingredients are hidden. With two ingredients and four slots,
        // slots 2 and 3 are hidden.
        for (int i = 0; i < viewer.Foods.Length; i++)
        {
            if (i < order.IngredientIds.Length)
            {
                Ingredient food = GameDataInitiator.Instance.IngredientsList.GetIngredient(order.IngredientIds[i]);
                // Enum.Parse throws if LocalizeKey has no member named "ING_NAME_" plus the
                // ingredient id.
                LocalizeKey name = (LocalizeKey)Enum.Parse(typeof(LocalizeKey), "ING_NAME_" + food.Id);
                viewer.Foods[i].gameObject.SetActive(true);
                viewer.Foods[i].ChangeAssets(food.Id, IngredientResourcesRepository.Instance.GetIngredientSprite(food.SpriteId),
                    Localize.Get(name), PlayerDataController.Instance.Inventory.GetIngredientQty(food.Id), order.IngredientQty[i]);
            }
            else
            {
                viewer.Foods[i].gameObject.SetActive(false);
            }
        }

        viewer.SetCustomerVisual(customerId);
        viewer.Customer.AnimateIdle();
        // This runs last, after the stock counts are set.
        viewer.DisplayButton();
    }

    /// <summary>
    /// Stock and buttons follow the inventory; cards whose customer is walking keep their buttons
    /// hidden (DisplayButton checks that).
    /// </summary>
    void RefreshStock()
    {
        // While the main order is not waiting its data is hidden, so only side cards are updated.
        if (IsMainOrderWaiting())
        {
            RefreshStock(MainOrder, GameDataInitiator.Instance.OrderList.MainOrders[MyRestaurant.MainOrderId]);
        }

        for (int i = 0; i < SideOrders.Length; i++)
        {
            RefreshStock(SideOrders[i], GameDataInitiator.Instance.OrderList.SideOrders[MyRestaurant.SideOrderId[i]]);
        }
    }

    void RefreshStock(OrderItemViewer viewer, Order order)
    {
        // Bounded by both lengths, so neither array is read past its end.
        for (int i = 0; i < order.IngredientIds.Length && i < viewer.Foods.Length; i++)
        {
            viewer.Foods[i].SetQuantity(order.IngredientIds[i], PlayerDataController.Instance.Inventory.GetIngredientQty(order.IngredientIds[i]), order.IngredientQty[i]);
        }
        viewer.DisplayButton();
    }

    void CompleteMainOrder(int orderId, int index)
    {
        // If either check fails, the tap does nothing.
        if (!IsMainOrderWaiting() || !MyRestaurant.CheckMainOrder())
            return;

        OrderController.Instance.InitiateEndEvent();
        // Buttons are turned off while the customer walks out; MainCustomerLeft then rebuilds the
        // card.
        MainOrder.DeactivateButtons(true);
        MainOrder.MoveOutCustomer();
    }

    void CompleteSideOrder(int orderId, int index)
    {
        if (!MyRestaurant.CheckSideOrder(index))
            return;

        SideOrders[index].DeactivateButtons(true);
        // OrderController carries out the side order's completion from here.
        OrderController.Instance.CompleteSubOrder(index);
    }

    void ShowHint(int orderId)
    {
        KitchenUIController.Instance.DisplayHint();
        KitchenUIController.Instance.HintViewer.RefreshView(orderId, false);
    }

    void MainCustomerLeft(int index)
    {
        // If the main order is no longer waiting, the notice shows and the buttons stay off.
        SetMainOrder();
    }

    /// <summary>
    /// A side customer has left: the card takes the new order and its customer walks in. The main
    /// card waits for the tavern.
    /// </summary>
    void NextCustomer(int index)
    {
        SetSideOrder(index);
        // SetSideOrder ends with DisplayButton, so the buttons are turned off again for the
        // walk-in.
        SideOrders[index].DeactivateButtons(true);
        SideOrders[index].MoveInCustomer();
    }
    #endregion
}
