/*
 * Shows the diamond price of an extra tower chance next to the player's Elixir balance and handles
 * buying one: with Elixir, one unit is spent and the battle flow continues, otherwise the player
 * is sent to the market.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChanceWarningViewer : MonoBehaviour
{
    public Text NeededDiamondText;
    public Text CurrentDiamondText;

    public void RefreshDiamond()
    {
        NeededDiamondText.text = Constant.TOWER_CHANCE_PRICE + "";
        CurrentDiamondText.text = PlayerDataController.Instance.PlayerEnergy.Elixir + "";
    }

    public void BuyChance()
    {
        if (PlayerDataController.Instance.PlayerEnergy.Elixir > 0)
        {
            PlayerDataController.Instance.PlayerEnergy.AddElixir(-1);
            PlayerDataController.Instance.EndlessTower.BuyChance();
			EventPageUIController.Instance.DisplayChanceWarningPanel();
			EventPageUIController.Instance.DisplayBattlePanel();
            EventPageUIController.Instance.DisplayNextFloorPanel();
        }
        else
        {
            // When out of Elixir, a stored flag is set to 1 under this key before the scene
            // changes to the market.
            LocalStorageRepository.SetInt("mr_sc_elixir", 1);
            SceneController.Instance.MoveToMarket();
        }
    }
}
