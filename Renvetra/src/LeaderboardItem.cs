using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the Onyx leaderboard panel.
/// </summary>
public class LeaderboardItem : MonoBehaviour
{
    public Text Rank;
    public Text Name;
    public Text Score;

    public void SetLeaderboardItem(string rank, string name, string score, string imageUrl)
    {
        Rank.text = rank;
        Name.text = name;
        Score.text = score;
    }
}
