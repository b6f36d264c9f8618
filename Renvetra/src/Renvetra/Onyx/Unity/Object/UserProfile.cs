/*
 * Extends PlayerProfile with the signed-in user's own account fields, stored and loaded with the
 * same key scheme. The overridden local read and write run the base first, then handle the extra
 * fields. LoadData refuses when the user is not authenticated; otherwise it reads local data while
 * _isLocalDataExist holds and asks the server for the user's own profile when it does not.
 * SaveData writes every field to PlayerPrefs and reports back at once.
 */
using System;
using Renvetra.Onyx.Core.Messages;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Central.Core.Requests.Central.Login;
using Renvetra.Onyx.Login.Core.Responses;
using UnityEngine;

namespace Renvetra.Onyx.Unity.Object
{
	[Serializable]
	public class UserProfile : PlayerProfile
	{
		/// <summary>
		/// Field suffixes added after _prefix + UserId, next to the base "-fn" and "-ln".
		/// </summary>
		internal const	string	KEY_FBID = "-fi";
		internal const	string	KEY_GOOGLE_ID = "-gi";
		internal const	string	KEY_EMAIL = "-em";
		internal const	string	KEY_MALE = "-im";
		internal const	string	KEY_AGE = "-ag";
		internal const	string	KEY_NATION = "-na";
		internal const	string	KEY_LOC = "-lo";
		internal const	string	KEY_PHONE = "-ph";

		public string					FbId = string.Empty;
		public string					GoogleId = string.Empty;
		public string					Email = string.Empty;
		public bool						IsMale = true;
		public string					AgeRange = string.Empty;
		public string					Nationality = string.Empty;
		public string					Location = string.Empty;
		public string					PhoneNumber = string.Empty;

		public UserProfile()
		{
		}

		internal override void _getDataFromLocal()
		{
			base._getDataFromLocal();

			FbId = PlayerPrefs.GetString(string.Format("{0}{1}{2}", _prefix, UserId, KEY_FBID), string.Empty);
			GoogleId = PlayerPrefs.GetString(string.Format("{0}{1}{2}", _prefix, UserId, KEY_GOOGLE_ID), string.Empty);
			Email = PlayerPrefs.GetString(string.Format("{0}{1}{2}", _prefix, UserId, KEY_EMAIL), string.Empty);
			// Stored as 1 or 0; a missing key defaults to 1, so IsMale reads true when nothing was
			// saved.
			IsMale = PlayerPrefs.GetInt(string.Format("{0}{1}{2}", _prefix, UserId, KEY_MALE), 1) == 1;
			AgeRange = PlayerPrefs.GetString (string.Format("{0}{1}{2}", _prefix, UserId, KEY_AGE), string.Empty);
			Nationality = PlayerPrefs.GetString (string.Format("{0}{1}{2}", _prefix, UserId, KEY_NATION), string.Empty);
			Location = PlayerPrefs.GetString (string.Format("{0}{1}{2}", _prefix, UserId, KEY_LOC), string.Empty);
			PhoneNumber = PlayerPrefs.GetString(string.Format("{0}{1}{2}", _prefix, UserId, KEY_PHONE), string.Empty);
		}

		/// <summary>
		/// Writes only the per-field keys, not the bare _prefix + UserId int that _isLocalDataExist
		/// checks, so saving alone does not make LoadData take the local path.
		/// </summary>
		internal override void _setDataToLocal()
		{
			base._setDataToLocal();

			PlayerPrefs.SetString(string.Format("{0}{1}{2}", _prefix, UserId, KEY_FBID), FbId);
			PlayerPrefs.SetString(string.Format("{0}{1}{2}", _prefix, UserId, KEY_GOOGLE_ID), GoogleId);
			PlayerPrefs.SetString(string.Format("{0}{1}{2}", _prefix, UserId, KEY_EMAIL), Email);
			PlayerPrefs.SetInt(string.Format("{0}{1}{2}", _prefix, UserId, KEY_MALE), IsMale ? 1 : 0);
			PlayerPrefs.SetString(string.Format("{0}{1}{2}", _prefix, UserId, KEY_AGE), AgeRange);
			PlayerPrefs.SetString(string.Format("{0}{1}{2}", _prefix, UserId, KEY_NATION), Nationality);
			PlayerPrefs.SetString(string.Format("{0}{1}{2}", _prefix, UserId, KEY_LOC), Location);
			PlayerPrefs.SetString(string.Format("{0}{1}{2}", _prefix, UserId, KEY_PHONE), PhoneNumber);
		}

		/// <summary>
		/// Replaces the base LoadData so that only an authenticated user's profile is loaded, and
		/// so the server reply also fills the extra account fields.
		/// </summary>
		public override void LoadData(Action<ServerResponseMessage> callback)
		{
			if (OnyxManager.Instance.User.IsAuthenticated) {
				if (_isLocalDataExist()) {

					_getDataFromLocal();

					if (callback != null) {
						// No request is made on this path, so a default message stands in for a
						// response.
						callback(new ServerResponseMessage());
					}
				} else {
					GetSelfProfileRequest request = new GetSelfProfileRequest();
					request.OnComplete += delegate(GetSelfProfileResponse response) {

						// FbId and GoogleId are not in this reply and keep their previous values;
						// on failure every field is left as it was.
						if (response.ErrorCode == ResponseCode.NO_ERROR) {

							FirstName = response.FirstName;
							LastName = response.LastName;
							Email = response.Email;
							IsMale = response.IsMale;
							AgeRange = response.AgeRange;
							Nationality = response.Nationality;
							Location = response.Location;
							PhoneNumber = response.PhoneNum;
						}

						if (callback != null) {
							callback(response);
						}
					};

					OnyxManager onyx = OnyxManager.Instance;
					request.SendRequest (Int64.Parse (onyx.GameId), Int64.Parse (UserId), onyx.SessionId, 
						onyx._tokenStr, OnyxManager.Instance._apiKey);
				}
			} else {
				Debug.LogWarning("Cannot load user profile. User not authenticated");

				if(callback != null) {
					// A failed message is built here, so the caller sees an error without any
					// request being sent.
					callback(new ServerResponseMessage(false, 9100));
				}
			}
		}

		/// <summary>
		/// Runs synchronously and always reports a default message, since nothing is sent to the
		/// server.
		/// </summary>
		public void SaveData(Action<ServerResponseMessage> callback)
		{
			_setDataToLocal();
			if (callback != null) {
				callback(new ServerResponseMessage());
			}
		}

		public override string ToString()
		{
			// Serializes the base and derived public fields together as one JSON object.
			return string.Format ("User Profile: {0}", UnityEngine.JsonUtility.ToJson (this));
		}
	}
}
