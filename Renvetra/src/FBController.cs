using System.Collections.Generic;
using Facebook.Unity;
using Renvetra.Onyx.Core.Messages;
using Renvetra.Onyx.Core.Messages.Responses;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Persistent Facebook sign-in; a Facebook login also signs the player in to Onyx with that account.
/// </summary>
public class FBController : MonoBehaviour
{
    private static FBController _instance;
    public static FBController Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Raised once the Facebook login has reached Onyx.
    /// </summary>
    public UnityAction OnFBLoggedIn = delegate { };

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public bool IsLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    public void LoginFB()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile" }, OnLoginResult);
    }

    private void OnLoginResult(LoginResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("[FB] Login failed: " + result.Error);
            return;
        }

        // Already signed in to Onyx (the SDK refuses a second sign-in): the Facebook login alone counts.
        if (OnyxController.Instance.IsAuthenticated())
        {
            OnFBLoggedIn();
            return;
        }

        OnyxController.Instance.Onyx.User.AuthByFacebook(result.AccessToken.UserId, result.AccessToken.TokenString, (ServerResponseMessage response) => {
            if (response.ErrorCode == ResponseCode.NO_ERROR)
            {
                OnFBLoggedIn();
            }
            else
            {
                Debug.Log("[FB] Onyx login failed: " + response.ErrorCode);
            }
        });
    }
}
