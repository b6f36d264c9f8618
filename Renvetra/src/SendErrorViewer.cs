/*
 * Shows a send error code and picks one button, Retry only for a connection issue and OK for every
 * other code.
 */
using UnityEngine;
using UnityEngine.UI;
using Renvetra.Localize;
using Renvetra.Onyx.Core.Messages;

public class SendErrorViewer : MonoBehaviour {

    public GameObject RetryButton;
    public GameObject OKButton;
    public LocalizeLabel ErrorDesc;
    public Text ErrorCode;


    public void SetError(int errorCode)
    {
        ErrorCode.text = errorCode + string.Empty;
        // The two buttons are set opposite each other, so exactly one is active after each call.
        if (errorCode == ResponseCode.CONNECTION_ISSUE)
        {
            RetryButton.SetActive(true);
            OKButton.SetActive(false);
        }
        else
        {
            RetryButton.SetActive(false);
            OKButton.SetActive(true);
        }
    }
}
