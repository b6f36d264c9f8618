/*
 * Tracks whether a player is signed in and keeps the session, signed token and user id in
 * PlayerPrefs so a later launch can restore them. Init checks the cached token first: a valid one
 * restores state directly, an invalid one with a stored session asks the server for a new token,
 * otherwise the keys are cleared. Every login path ends in GetToken, which stores the token on
 * OnyxManager.Instance, persists it, and starts an OnyxCron schedule that refreshes the token
 * shortly before it expires. Logout reverses all of this and stops that schedule.
 */
using Renvetra.Onyx.Central.Core.Requests.Central.Login;
using Renvetra.Onyx.Core.Messages;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Unity.Object;
using Renvetra.Onyx.Unity.Utils;
using Newtonsoft.Json;
using System;
using UnityEngine;
using Renvetra.Onyx.Central.Core.Messages.Responses;
using Renvetra.Onyx.Login.Core.Responses;

namespace Renvetra.Onyx.Unity {
    [Serializable]
    public class UserManager {

        /// <summary>
        /// PlayerPrefs keys shared by Init, GetToken and Logout; all three are written or deleted
        /// together.
        /// </summary>
        private const string KEY_SESSION = "onyx-session";
        private const string KEY_TOKEN = "onyx-token";
        private const string KEY_USER_ID = "onyx-userid";

        public UserProfile Profile = new UserProfile();
        public bool IsAuthenticated { get; private set; }

        private GameObject _authPanelPrefab;
        private GameObject _authPanelInstance;

        /// <summary>
        /// Handle of the single refresh schedule; it is stopped before each new one starts, so only
        /// one runs at a time.
        /// </summary>
        private Coroutine _refreshTokenRoutine;

        internal void Init(){
            var instance = OnyxManager.Instance;
            var token = PlayerPrefs.GetString(KEY_TOKEN, string.Empty);
            if (token.Length > 0) {
                var sessionId = PlayerPrefs.GetString(KEY_SESSION, string.Empty);
                var userId = PlayerPrefs.GetString(KEY_USER_ID, string.Empty);

                var tokenCache = new TokenMessage();
                // Fills Data and Signature from the stored JSON through
                // TokenMessageExt.Deserialize.
                tokenCache.Deserialize(token);

                // The cached token counts only if it has data and a signature, has not expired by
                // local time, and its GameId as text equals OnyxManager's GameId.
                var isValid = tokenCache != null && tokenCache.Data != null && tokenCache.Signature != null && tokenCache.Data.ExpiredDt > DateTime.Now && tokenCache.Data.GameId.ToString() == instance.GameId;

                if (isValid) {
                    //cache valid
                    IsAuthenticated = true;
                    Profile = new UserProfile();
                    Profile.UserId = userId;
                    Profile._getDataFromLocal();

                    instance.SessionId = sessionId;
                    instance._token = tokenCache;
                    // Re-serializes so the cached string takes the format
                    // TokenMessageExt.Serialize produces.
                    instance._tokenStr = TokenMessageExt.Serialize(instance._token);

                    instance._cron.DestroyCron(_refreshTokenRoutine);
                    // A restored token is checked every 5 seconds with no end, since -1 never
                    // counts down.
                    _refreshTokenRoutine = instance._cron.CreateCron(_checkRefreshToken, 5, -1, false);
                }
                else {
                    // A stored session lets the token be renewed without asking for credentials;
                    // with no session the stored keys cannot be used and are removed.
                    if (sessionId.Length > 0) {
                        // token invalid
                        var tempProfile = new UserProfile();
                        tempProfile.UserId = userId;
                        tempProfile._getDataFromLocal();
                        GetToken(tempProfile, sessionId);
                    }
                    else {
                        //remove all stored key
                        PlayerPrefs.DeleteKey(KEY_SESSION);
                        PlayerPrefs.DeleteKey(KEY_TOKEN);
                        PlayerPrefs.DeleteKey(KEY_USER_ID);
                    }
                }
            }

        }

        private void _checkRefreshToken(){
            var token = OnyxManager.Instance._token;
            if (token != null){
                // Refreshes once less than 15 minutes remain: with expiry at 12:00, at 11:46 the
                // check compares 11:45 with 11:46 and refreshes; at 11:40 it does not.
                var isNeedRefresh = token.Data.ExpiredDt - TimeSpan.FromMinutes(15) < DateTime.Now;
                if(isNeedRefresh){
                    //refresh token
                    GetToken(Profile, OnyxManager.Instance.SessionId);
                }
            }
        }

        /// <summary>
        /// Loads the "Auth Panel" prefab from Resources once and caches it. Every call destroys a
        /// panel still shown and creates a new instance, the one tracked for HideAuthUI.
        /// </summary>
        public void ShowAuthUI () {
            if (_authPanelPrefab == null) {
                _authPanelPrefab = Resources.Load<GameObject> ("Auth Panel");
            }

            HideAuthUI ();

            _authPanelInstance = GameObject.Instantiate (_authPanelPrefab);
        }

        public void HideAuthUI () {
            if (_authPanelInstance != null) {
                GameObject.Destroy (_authPanelInstance.gameObject);
                _authPanelInstance = null;
            }
        }

        /// <summary>
        /// Exchanges a session id for a signed token; the callback, when given, receives the
        /// response on success and on failure alike.
        /// </summary>
        private void GetToken(UserProfile currentProfile, string sessionId, Action<ServerResponseMessage> callback = null){
            var request = new GetTokenRequest ();
            request.OnComplete += (response) => {
                if (response.ErrorCode == ResponseCode.NO_ERROR) {
                    IsAuthenticated = true;
                    // InitProfile runs before the assignment below, so Profile ends up as
                    // currentProfile.
                    InitProfile ();
                    Profile = currentProfile;
                    Profile._setDataToLocal();

                    var instance = OnyxManager.Instance;
                    instance.SessionId = sessionId;
                    instance._token = response.SingleData;
                    instance._tokenStr = TokenMessageExt.Serialize(instance._token);

                    // Persisting all three keys lets the next Init restore the login without a
                    // request.
                    PlayerPrefs.SetString(KEY_SESSION, sessionId);
                    PlayerPrefs.SetString(KEY_TOKEN, OnyxManager.Instance._tokenStr);
                    PlayerPrefs.SetString(KEY_USER_ID, Profile.UserId);

                    instance._cron.DestroyCron(_refreshTokenRoutine);
                    // After a fresh token the refresh check runs every 300 seconds, with no end.
                    _refreshTokenRoutine = instance._cron.CreateCron(_checkRefreshToken, 300, -1, false);
                } else {
                    Debug.Log (string.Format ("Get token with session id {0} of userid {1} failed: {2}", sessionId, currentProfile.UserId, response.ErrorCode));
                }

                if (callback != null) {
                    callback (response);
                }
            };
            // long.Parse throws if OnyxManager's GameId is not a whole number, and then no request
            // is sent.
            request.SendRequest (long.Parse (OnyxManager.Instance.GameId), sessionId);
        }

        public void RegisterByEmail (string email, string password, Action<ServerResponseMessage> callback) {
            // When already signed in, only an error is logged and the callback is never called.
            if (!IsAuthenticated) {
                var request = new RegisterRequest ();

                request.OnComplete += (response) => {
                    if (response.ErrorCode == ResponseCode.NO_ERROR) {
                        Debug.Log ("Register by email success");
                        // Registration success is not reported directly; the caller's callback is
                        // passed on and receives the login or token response instead.
                        AuthByEmail(email, password, callback);
                    } else {
                        Debug.Log (string.Format ("Register by email failed: {0}", response.ErrorCode));
                        if (callback != null) {
                            callback (response);
                        }
                    }
                };

                request.SendRequest (long.Parse (OnyxManager.Instance.GameId), email, password);
            } else {
                Debug.LogError ("User already authenticated, please do logout first");
            }
        }

        /// <summary>
        /// Chains a login request into GetToken, so on success the callback receives the token
        /// response, not the login response.
        /// </summary>
        public void AuthByEmail (string email, string password, Action<ServerResponseMessage> callback) {
            if (!IsAuthenticated) {
                LoginRequest request = new LoginRequest ();

                request.OnComplete += (response) => {

                    if (response.ErrorCode == ResponseCode.NO_ERROR) {
                        Debug.Log ("Authentication by email success");

                        UserProfile userprofile = new UserProfile ();
                        userprofile.UserId = response.SingleData.UserId.ToString ();
                        userprofile.Email = response.SingleData.Email;
                        // The login response gives no names or Facebook id, so these start empty.
                        userprofile.FirstName = string.Empty;
                        userprofile.LastName = string.Empty;
                        userprofile.FbId = string.Empty;
                        userprofile.GoogleId = response.SingleData.GoogleId;

                        GetToken(userprofile, response.SingleData.SessionId, callback);

                    } else {
                        Debug.Log (string.Format ("Authentication by email failed: {0}", response.ErrorCode));
                        if (callback != null) {
                            callback (response);
                        }
                    }

                };

                request.SendRequest (long.Parse (OnyxManager.Instance.GameId), email, password);
            } else {
                Debug.LogError ("User already authenticated, please do logout first");
            }
        }

        /// <summary>
        /// Follows the same login-then-token chain as AuthByEmail, using a Google token instead of
        /// credentials.
        /// </summary>
        public void AuthByGoogle (string googleToken, Action<ServerResponseMessage> callback) {
            if (!IsAuthenticated) {
                var request = new GoogleLoginRequest ();

                request.OnComplete += (response) => {

                    if (response.ErrorCode == ResponseCode.NO_ERROR) {
                        Debug.Log ("Authentication by google success");

                        UserProfile userprofile = new UserProfile ();
                        userprofile.UserId = response.SingleData.UserId.ToString ();
                        userprofile.Email = response.SingleData.Email;
                        userprofile.FirstName = string.Empty;
                        userprofile.LastName = string.Empty;
                        userprofile.FbId = string.Empty;
                        userprofile.GoogleId = response.SingleData.GoogleId;

                        GetToken(userprofile, response.SingleData.SessionId, callback);

                    } else {
                        Debug.Log (string.Format ("Authentication by google failed: {0}", response.ErrorCode));
                        if (callback != null) {
                            callback (response);
                        }
                    }

                };

                request.SendRequest (long.Parse (OnyxManager.Instance.GameId), googleToken);
            } else {
                Debug.LogError ("User already authenticated, please do logout first");
            }
        }

        /// <summary>
        /// Marks the user signed in with no request, always reports true, and never starts a
        /// refresh schedule; InitProfile runs last, so Profile ends as a fresh UserProfile.
        /// </summary>
        public void AuthByGameCenter (Action<bool> callback) {
            IsAuthenticated = true;

            Profile.UserId = "123";
            InitProfile ();

            if (callback != null) {
                callback (true);
            }
        }

        public void AuthByFacebook (string fbid, string fbToken, Action<ServerResponseMessage> callback) {
            if (!IsAuthenticated) {
                var request = new FbLoginRequest ();

                request.OnComplete += (response) => {

                    if (response.ErrorCode == ResponseCode.NO_ERROR) {
                        Debug.Log ("Authentication by facebook success");

                        UserProfile userprofile = new UserProfile ();
                        // Unlike the email and Google paths, the fields are read from the response
                        // itself rather than SingleData.
                        userprofile.UserId = response.UserId.ToString ();
                        userprofile.Email = response.Email;
                        userprofile.FirstName = string.Empty;
                        userprofile.LastName = string.Empty;
                        userprofile.FbId = response.FbId;
                        userprofile.GoogleId = string.Empty;

                        GetToken(userprofile, response.SessionId, callback);

                    } else {
                        Debug.Log (string.Format ("Authentication by facebook failed: {0}", response.ErrorCode));
                        if (callback != null) {
                            callback (response);
                        }
                    }

                };

                request.SendRequest (long.Parse (OnyxManager.Instance.GameId), fbid, fbToken);
            } else {
                Debug.LogError ("User already authenticated, please do logout first");
            }
        }

        /// <summary>
        /// Runs whether or not a user is signed in; it clears in-memory state, the stored keys and
        /// the refresh schedule.
        /// </summary>
        public void Logout () {
            IsAuthenticated = false;
            InitProfile ();

            var instance = OnyxManager.Instance;
            instance.SessionId = string.Empty;
            instance._token = null;
            instance._tokenStr = string.Empty;

            PlayerPrefs.DeleteKey(KEY_SESSION);
            PlayerPrefs.DeleteKey(KEY_TOKEN);
            PlayerPrefs.DeleteKey(KEY_USER_ID);

            instance._cron.DestroyCron(_refreshTokenRoutine);
        }

        private void InitProfile () {
            Profile = new UserProfile ();
        }

    }
}
