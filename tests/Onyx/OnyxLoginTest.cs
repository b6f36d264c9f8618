/*
 * Drives the Onyx SDK's sign-in flows against the local test server. It covers email registration
 * and login through the auth panel, a wrong password, a failed token exchange, a session cached in
 * PlayerPrefs being restored or re-exchanged on relaunch, and a Facebook sign-in. Each test opens
 * an OnyxTestSession in a using block, which stops the server on exit. The token helpers read and
 * rewrite the token the SDK keeps under the onyx-token PlayerPrefs key by round-tripping it
 * through TokenMessage. Engine.Step, Run and RunUntil advance the simulated clock so SDK callbacks
 * and UI changes happen between the taps typed into the host.
 */
using System;
using System.Globalization;
using System.Threading;
using OnyxStandIn;
using Renvetra.Onyx.Core.Messages;
using Renvetra.Onyx.Unity;
using Renvetra.Onyx.Unity.Utils;
using UnityEngine;
using Xunit;

public class OnyxLoginTest
{
    // The SDK's sign-in panel, opened as a game opens it.
    static AuthUi AuthPanel()
    {
        OnyxManager.Instance.User.ShowAuthUI();
        // The lookup runs only after one engine step, so the panel that ShowAuthUI opens has been
        // created by then.
        Engine.Step();
        return UnityEngine.Object.FindObjectOfType<AuthUi>();
    }

    // Rewrites the stored token's expiry, as if it had been stored that long ago.
    static string StoreTokenExpiringIn(TimeSpan left)
    {
        var token = new TokenMessage();
        token.Deserialize(PlayerPrefs.GetString("onyx-token"));
        // The expiry is set from local DateTime.Now, the same clock the later StoredToken checks
        // compare against; a negative span leaves the token already expired.
        token.Data.ExpiredDt = DateTime.Now + left;
        PlayerPrefs.SetString("onyx-token", token.Serialize());
        // Callers keep this signature and wait for the stored token's signature to differ from it,
        // which marks a newly fetched token.
        return token.Signature;
    }

    /// <summary>
    /// Parses PlayerPrefs again on every call, so RunUntil predicates see whatever the SDK has
    /// written since the last look.
    /// </summary>
    static TokenMessage StoredToken()
    {
        var token = new TokenMessage();
        token.Deserialize(PlayerPrefs.GetString("onyx-token"));
        return token;
    }

    [Fact]
    public void AuthPanelRegistersAndLogsInByEmail()
    {
        using (var s = new OnyxTestSession()) {
            var ui = AuthPanel();
            Host.Program.Run("tap Sign Up");
            ui.RegisterEmailInput.text = "jane.doe@example.com";
            ui.RegisterPasswordInput.text = "secret";
            // The confirmation differs from the password on purpose, so the panel's own match
            // check refuses the form.
            ui.RegisterPassword2Input.text = "secert";
            Host.Program.Run("tap Register");
            // A mistyped confirmation is refused and nothing is sent.
            Engine.Run(1f);
            Assert.Equal("Register failed [passwords do not match]", ui.RegisterErrorText.text);
            Assert.False(s.Onyx.User.IsAuthenticated);
            // A direct login with the same address answers UnknownUser, which shows the refused
            // registration never created an account on the server.
            Assert.Equal(OnyxErrors.UnknownUser, OnyxTestSession.Call(cb => s.Onyx.User.AuthByEmail("jane.doe@example.com", "secret", cb)).ErrorCode);
            ui.RegisterPassword2Input.text = "secret";
            Host.Program.Run("tap Register");
            // With the confirmation corrected, registering also signs in and switches the panel to
            // its profile page; the server round trip gets up to 5 simulated seconds.
            Assert.True(Engine.RunUntil(() => ui.PanelProfile.activeSelf, 5f));
            Assert.Equal("jane.doe@example.com", ui.ProfileName.text);
            string userId = s.Onyx.User.Profile.UserId;
            Assert.True(long.Parse(userId) > 0);
            // The session id and user id are written to PlayerPrefs, and these keys are what a
            // relaunch restores from.
            Assert.Equal(s.Onyx.SessionId, PlayerPrefs.GetString("onyx-session"));
            Assert.Equal(userId, PlayerPrefs.GetString("onyx-userid"));

            s.Onyx.User.Logout();
            Host.Program.Run("tap Close");
            // Unity's overloaded equality makes a destroyed panel compare equal to null, so this
            // shows that Close destroyed it.
            Assert.True(ui == null);
            ui = AuthPanel();
            ui.LoginEmailInput.text = "jane.doe@example.com";
            ui.LoginPasswordInput.text = "secret";
            Host.Program.Run("tap Log In");
            Assert.True(Engine.RunUntil(() => ui.PanelProfile.activeSelf, 5f));
            // Logging in returns the id assigned at registration, so both paths reach the same
            // account.
            Assert.Equal(userId, s.Onyx.User.Profile.UserId);

            // The token works for the profile, whose names the server made from the email.
            Assert.Equal(0, OnyxTestSession.Call(s.Onyx.User.Profile.LoadData).ErrorCode);
            Assert.Equal("Jane", s.Onyx.User.Profile.FirstName);
            Assert.Equal("Doe", s.Onyx.User.Profile.LastName);
        }
    }

    [Fact]
    public void WrongPasswordIsAnsweredWithAnErrorAndNoSession()
    {
        using (var s = new OnyxTestSession()) {
            // SignUp registers and signs in, so a Logout is needed before the panel can log into
            // the account.
            s.SignUp("kim@example.com", "right");
            s.Onyx.User.Logout();

            var ui = AuthPanel();
            ui.LoginEmailInput.text = "kim@example.com";
            ui.LoginPasswordInput.text = "wrong";
            Host.Program.Run("tap Log In");
            // The test waits for the error label to fill rather than running a fixed time.
            Assert.True(Engine.RunUntil(() => ui.LoginErrorText.text.Length > 0, 5f));
            Assert.Equal("Login failed [" + OnyxErrors.WrongPassword + "]", ui.LoginErrorText.text);
            Assert.False(s.Onyx.User.IsAuthenticated);
            // A refused login must leave no session id, either in memory or under the onyx-session
            // key.
            Assert.True(string.IsNullOrEmpty(s.Onyx.SessionId));
            Assert.False(PlayerPrefs.HasKey("onyx-session"));
            Assert.False(ui.PanelProfile.activeSelf);

            // The login goes through but the token exchange fails: still signed out, so the next try is taken.
            string getToken = ServerApiUrl.Instance.LoginGetToken;
            // The exchange step is pointed at another route, and the test expects the SDK to
            // report that as CONNECTION_ISSUE.
            ServerApiUrl.Instance.LoginGetToken = "/v1/api/login/Unavailable";
            try {
                ui.LoginPasswordInput.text = "right";
                Host.Program.Run("tap Log In");
                Assert.True(Engine.RunUntil(() => ui.LoginErrorText.text.Length > 0, 5f));
            }
            finally {
                // The real path is restored in finally, so a failing assertion inside the try does
                // not leave the SDK on the broken route.
                ServerApiUrl.Instance.LoginGetToken = getToken;
            }
            Assert.Equal("Login failed [" + ResponseCode.CONNECTION_ISSUE + "]", ui.LoginErrorText.text);
            Assert.False(s.Onyx.User.IsAuthenticated);
            // The same tap with the restored path reaches the profile, so the failed exchange left
            // nothing that blocks a retry.
            Host.Program.Run("tap Log In");
            Assert.True(Engine.RunUntil(() => ui.PanelProfile.activeSelf, 5f));
        }
    }

    [Fact]
    public void InitRestoresACachedSessionAndRefreshesItsTokenBeforeExpiry()
    {
        using (var s = new OnyxTestSession()) {
            // Signed in on a device whose culture writes times with dots, the token still reads back.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("id-ID");
            try {
                s.SignUp("sam@example.com");
            }
            finally {
                // The previous culture is put back in finally, so everything after the sign-up
                // runs under the culture the test started with.
                Thread.CurrentThread.CurrentCulture = culture;
            }
            string sessionId = s.Onyx.SessionId, userId = s.Onyx.User.Profile.UserId;
            // Ten minutes left puts the token inside the 15-minute refresh window that the check
            // below relies on.
            string signature = StoreTokenExpiringIn(TimeSpan.FromMinutes(10));

            // Restart destroys the engine objects and the SDK singleton and calls Init again,
            // while PlayerPrefs keeps the session and the rewritten token.
            s.Restart();
            // Restored from PlayerPrefs, before any request.
            Assert.True(s.Onyx.User.IsAuthenticated);
            Assert.Equal(sessionId, s.Onyx.SessionId);
            Assert.Equal(userId, s.Onyx.User.Profile.UserId);
            Assert.Equal("sam@example.com", s.Onyx.User.Profile.Email);

            // The 5-second check finds the token within 15 minutes of its end and fetches a new one.
            Assert.True(Engine.RunUntil(() => StoredToken().Signature != signature, 10f));
            // The new expiry is more than an hour out, far past the rewritten ten minutes, so the
            // stored token is really a new one.
            Assert.True(StoredToken().Data.ExpiredDt > DateTime.Now.AddHours(1));
            Assert.Equal(0, OnyxTestSession.Call(s.Onyx.User.Profile.LoadData).ErrorCode);
        }
    }

    [Fact]
    public void InitExchangesAnExpiredTokenWithAStoredSessionForANewOne()
    {
        using (var s = new OnyxTestSession()) {
            s.SignUp("lee@example.com");
            string sessionId = s.Onyx.SessionId, userId = s.Onyx.User.Profile.UserId;
            // A token that expired a minute ago cannot be restored as it is, so only the stored
            // session is left for Init to use.
            StoreTokenExpiringIn(TimeSpan.FromMinutes(-1));

            s.Restart();
            // Straight after Init the user is signed out; authentication comes back once the
            // exchange answers, with the same session and user ids.
            Assert.False(s.Onyx.User.IsAuthenticated);
            Assert.True(Engine.RunUntil(() => s.Onyx.User.IsAuthenticated, 5f));
            Assert.Equal(sessionId, s.Onyx.SessionId);
            Assert.Equal(userId, s.Onyx.User.Profile.UserId);
            Assert.True(StoredToken().Data.ExpiredDt > DateTime.Now);
        }
    }

    [Fact]
    public void FacebookLoginReadsTheFlatAnswer()
    {
        using (var s = new OnyxTestSession()) {
            // Sign-in takes a Facebook id and token and returns through the callback like email
            // login does.
            var response = OnyxTestSession.Call(cb => s.Onyx.User.AuthByFacebook("fb-4242", "FB_TOKEN", cb));
            Assert.Equal(0, response.ErrorCode);
            Assert.True(s.Onyx.User.IsAuthenticated);
            Assert.Equal("fb-4242", s.Onyx.User.Profile.FbId);
            Assert.True(long.Parse(s.Onyx.User.Profile.UserId) > 0);
            // As with email sign-in, the session id is persisted to PlayerPrefs, and the profile
            // load below shows the new token is accepted.
            Assert.Equal(s.Onyx.SessionId, PlayerPrefs.GetString("onyx-session"));
            Assert.Equal(0, OnyxTestSession.Call(s.Onyx.User.Profile.LoadData).ErrorCode);
        }
    }
}
