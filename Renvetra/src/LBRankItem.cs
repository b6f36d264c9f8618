/*
 * Holds the text and highlight widgets for one leaderboard row.
 */
using UnityEngine;
using UnityEngine.UI;

public class LBRankItem : MonoBehaviour {

    public Text Rank;
    public Text Name;
    public Text Score;

    public GameObject PlayerHighlight;
}
