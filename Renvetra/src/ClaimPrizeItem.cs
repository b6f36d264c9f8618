/*
 * Fills one prize row from a leaderboard record with its last rank, last score and reward amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClaimPrizeItem : MonoBehaviour
{
    public Text Rank;
    public Text Point;
    public Text AmountPrize;
    public Image PrizeIcon;

    public void SetUp(LBData reward)
    {
        Rank.text = reward.Prize.LastRank + "";
        Point.text = reward.Prize.LastScore + "";
        AmountPrize.text = reward.LastReward.Amount + "";

        // Icon index 0 is used for gem rewards; every other reward type gets index 1.
        if (reward.LastReward.RewardType == "gem")
            PrizeIcon.sprite = EventPageUIController.Instance.PrizeInfoViewer.Icons[0];
        else
            PrizeIcon.sprite = EventPageUIController.Instance.PrizeInfoViewer.Icons[1];
    }
}
