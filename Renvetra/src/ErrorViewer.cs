/*
 * Maps a battle error code to a localized message key, shows the raw code beside it, and lets
 * Retry restart the authentication check.
 */
using UnityEngine;
using Renvetra.Localize;
using UnityEngine.UI;

public class ErrorViewer : MonoBehaviour
{
    public const string LOCAL_ERROR_NO_INTERNET = "LB_NO_INTERNET";
    public const string LOCAL_ERROR_AUTH = "LB_ERROR_AUTH";

    public LocalizeLabel ErrorText;
    public Text ErrorCodeText;

    public void SetError(int errorCode)
    {
        // Any code other than the no-internet one is shown as an authentication error.
        if (errorCode == EventBattleController.ERROR_NO_INTERNET)
            ErrorText.SetKey(LOCAL_ERROR_NO_INTERNET);
        else
            ErrorText.SetKey(LOCAL_ERROR_AUTH);

        ErrorCodeText.text = errorCode + "";
    }

    public void Retry()
    {
        EventBattleController.Instance.CheckAuthentication();
    }
}
