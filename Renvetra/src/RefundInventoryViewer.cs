/*
 * Holds a refund panel and a confirm callback that does nothing by default, and shows a diamond
 * count as "x N".
 */
using UnityEngine;
using Renvetra.Localize;
using UnityEngine.Events;
using UnityEngine.UI;

public class RefundInventoryViewer : MonoBehaviour {
    public string diamondValue;
    public UnityAction OnConfirmButtonClicked = () => {};
    public Text DescriptionText;
    public GameObject Panel;

    public void SetDiamondValue (int diamond) {
        DescriptionText.text = "x " + diamond;
    }
}
