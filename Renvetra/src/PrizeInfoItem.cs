/*
 * Holds one prize tier's rank range text, amount text and icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrizeInfoItem : MonoBehaviour {

    public Text Rank;
    public Text Amount;
    public Image Icon;
    
}
