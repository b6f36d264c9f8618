/*
 * Shows remaining tower chances as icons and starts a battle by spending one, or opens the chance
 * warning when none remain.
 */
using UnityEngine;

public class EventBattleViewer : MonoBehaviour
{
    public GameObject[] Chance;

    public void SetChance()
    {
        int chances = PlayerDataController.Instance.EndlessTower.Chance;

        for(int i=0; i < Chance.Length; i++)
        {
            // The first chances icons are shown: with 5 icons and 2 chances, indices 0 and 1 are
            // on and 2 to 4 off.
            if (i < chances)
                Chance[i].SetActive(true);
            else
                Chance[i].SetActive(false);
        }
    }


    public void GoToBattle()
    {
        if (PlayerDataController.Instance.EndlessTower.Chance > 0)
        {
            PlayerDataController.Instance.EndlessTower.UseChance();
			EventPageUIController.Instance.DisplayBattlePanel();
            EventPageUIController.Instance.DisplayNextFloorPanel();
        }
        else
        {
            EventPageUIController.Instance.DisplayChanceWarningPanel();
        }
    }
}
