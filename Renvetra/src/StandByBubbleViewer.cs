using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bubble over the waiting story customer, showing the first dish the current main order asks
/// for.
/// </summary>
public class StandByBubbleViewer : MonoBehaviour
{
    public Image Icon;

    public void SetIcon()
    {
        Restaurant restaurant = OrderController.Instance.MyRestaurant;
        Order order = GameDataInitiator.Instance.OrderList.MainOrders[(int)restaurant.MainOrderId];
        Icon.sprite = IngredientResourcesRepository.Instance.GetIngredientSprite((int)order.IngredientIds[0]);
    }
}
