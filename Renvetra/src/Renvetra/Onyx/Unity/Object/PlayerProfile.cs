/*
 * Holds a player's id and names and loads them from local PlayerPrefs or from the server. Local
 * values are keyed as _prefix + UserId + a field suffix. _isLocalDataExist decides the path: local
 * data is used only while an int stored under _prefix + UserId is still ahead of the current time
 * measured in seconds from _centuryBegin. _getDataFromLocal and _setDataToLocal are virtual so a
 * subclass can add its own fields to the same scheme.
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
	public class PlayerProfile
	{
		/// <summary>
		/// Every key starts with this prefix followed by UserId, so each user's entries are kept
		/// apart.
		/// </summary>
		internal static readonly	string	_prefix = "onyx-profile-";

		internal const				string	KEY_FIRST_NAME = "-fn";
		internal const				string	KEY_LAST_NAME = "-ln";

		/// <summary>
		/// Origin for the seconds count that the stored int is compared with.
		/// </summary>
		internal static readonly	DateTime _centuryBegin = new DateTime(2001, 1, 1);

		/// <summary>
		/// Sent to the server through Int64.Parse, so it must stay numeric.
		/// </summary>
		public string					UserId = "0";
		public string					FirstName = string.Empty;
		public string					LastName = string.Empty;

		public PlayerProfile()
		{
		}

		internal bool _isLocalDataExist()
		{
			bool isExist = false;
			if (PlayerPrefs.HasKey (string.Format ("{0}{1}", _prefix, UserId))) {
				double diff = (DateTime.Now - _centuryBegin).TotalSeconds;
				// Read as a time limit: if the stored int is 600000000 and 500000000 seconds have
				// passed since _centuryBegin, local data is used; once the clock passes the stored
				// value, the server is asked again.
				if (PlayerPrefs.GetInt (string.Format ("{0}{1}", _prefix, UserId)) > diff) {
					isExist = true;
				}
			}

			return isExist;
		}

		/// <summary>
		/// UserId "42" reads "onyx-profile-42-fn" and "onyx-profile-42-ln".
		/// </summary>
		internal virtual void _getDataFromLocal()
		{
			FirstName = PlayerPrefs.GetString(string.Format("{0}{1}{2}", _prefix, UserId, KEY_FIRST_NAME));
			LastName = PlayerPrefs.GetString(string.Format("{0}{1}{2}", _prefix, UserId, KEY_LAST_NAME));
		}

		internal virtual void _setDataToLocal()
		{
			PlayerPrefs.SetString(string.Format("{0}{1}{2}", _prefix, UserId, KEY_FIRST_NAME), FirstName);
			PlayerPrefs.SetString(string.Format("{0}{1}{2}", _prefix, UserId, KEY_LAST_NAME), LastName);
		}

		public virtual void LoadData(Action<ServerResponseMessage> callback)
		{
			if (_isLocalDataExist()) {

				_getDataFromLocal();

				if (callback != null) {
					// A default message is passed on the local path, since no server response
					// exists.
					callback(new ServerResponseMessage());
				}
			} else {
				GetUserProfileRequest request = new GetUserProfileRequest();
				request.OnComplete += delegate(GetUserProfileResponse response) {

					// Names change only on NO_ERROR; on failure the old values remain and the
					// callback still runs.
					if (response.ErrorCode == ResponseCode.NO_ERROR) { 

						FirstName = response.FirstName;
						LastName = response.LastName;
					}

					if (callback != null) {
						callback(response);
					}
				};

				OnyxManager onyx = OnyxManager.Instance;
				request.SendRequest (Int64.Parse(onyx.GameId), Int64.Parse(UserId), onyx.SessionId, onyx._tokenStr, OnyxManager.Instance._apiKey);
			}
		}

		public override string ToString()
		{
			// JsonUtility writes the public instance fields, so static and const members do not
			// appear.
			return string.Format ("Player Profile: {0}", UnityEngine.JsonUtility.ToJson (this));
		}
	}
}
