/*
 * Shows the prize rows for the tower and coin leaderboards and claims both together; each row is
 * shown only when its leaderboard holds a last reward.
 */
using UnityEngine;

public class ClaimPrizeViewer : MonoBehaviour
{
    public ClaimPrizeItem TowerPrize;
    public ClaimPrizeItem CoinPrize;

    public void Refresh()
    {
        if(LBPrizeController.Instance.TowerLBData.LastReward != null)
        {
            TowerPrize.gameObject.SetActive(true);
            TowerPrize.SetUp(LBPrizeController.Instance.TowerLBData);
        }
        else
        {
            TowerPrize.gameObject.SetActive(false);
        }

        if (LBPrizeController.Instance.CoinLBData.LastReward != null)
        {
            CoinPrize.gameObject.SetActive(true);
            CoinPrize.SetUp(LBPrizeController.Instance.CoinLBData);
        }
        else
        {
            CoinPrize.gameObject.SetActive(false);
        }
    }

    public void Claim()
    {
        // Both leaderboards are claimed whichever rows Refresh showed.
        LBPrizeController.Instance.TowerLBData.ClaimGift();
        LBPrizeController.Instance.CoinLBData.ClaimGift();
    }
}
