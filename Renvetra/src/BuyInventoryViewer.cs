/*
 * Fills a purchase panel's two texts: the diamond price passed in and the player's current
 * PremiumMoney.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyInventoryViewer : MonoBehaviour
{
    public Text DiamondQuantity;
    public Text CurrentQuantity;
    public Button BuyButton;
    public GameObject Description;
    public GameObject Description2;

    public void SetPrice(int price)
    {
        // Appending string.Empty turns the int into text.
        DiamondQuantity.text = price + string.Empty;
        CurrentQuantity.text = PlayerDataController.Instance.PlayerData.PremiumMoney + string.Empty;
    }
}
