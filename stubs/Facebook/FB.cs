// Stand-in for the Facebook SDK's sign-in (Facebook.Unity.FB): no dialog and no network; a login signs in this
// device's local test account at once and hands back its id and a fresh token, kept in PlayerPrefs as the SDK
// keeps its token on the device.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result);

	public class AccessToken
	{
		private const string Key = "fb-access-token";

		public string UserId { get; private set; }
		public string TokenString { get; private set; }

		public static AccessToken CurrentAccessToken
		{
			get
			{
				string[] saved = PlayerPrefs.GetString(Key, string.Empty).Split('|');
				return saved.Length == 2 ? new AccessToken { UserId = saved[0], TokenString = saved[1] } : null;
			}
		}

		internal static AccessToken SignIn()
		{
			// The test account is tied to the device, so each device (prefs folder) is its own Facebook user.
			var token = new AccessToken {
				UserId = "fb" + SystemInfo.deviceUniqueIdentifier.Substring(0, 12),
				TokenString = Guid.NewGuid().ToString("N")
			};
			PlayerPrefs.SetString(Key, token.UserId + "|" + token.TokenString);
			return token;
		}
	}

	public class LoginResult
	{
		public string Error;
		public AccessToken AccessToken;
	}

	public static class FB
	{
		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<LoginResult> callback)
		{
			Debug.Log("[Facebook stand-in] test account signed in");
			callback(new LoginResult { AccessToken = AccessToken.SignIn() });
		}
	}
}
