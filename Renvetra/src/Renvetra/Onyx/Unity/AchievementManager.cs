/*
 * Manages the achievement panel and submits achievement progress. ShowAchievementUI and
 * HideAchievementUI share one cached prefab and at most one live instance. SendProgress draws the
 * game id, user id, api key, session and token from OnyxManager.Instance. It sends them through a
 * new SubmitProgressRequest and relays the response to the caller's callback after logging the
 * outcome.
 */
namespace Renvetra.Onyx.Unity
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using Renvetra.Onyx.Core;
	using Renvetra.Onyx.Core.Messages;
	using Renvetra.Onyx.Core.Messages.Responses;
	using Renvetra.Onyx.Unity.Object;
	using Renvetra.Onyx.Central.Core.Messages;
	using Renvetra.Onyx.Central.Core.Messages.Responses;
	using Renvetra.Onyx.Central.Core.Requests.Central.Achievement;
	using Renvetra.Onyx.Unity.Utils;

	[Serializable]
	public class AchievementManager {

		/// <summary>
		/// Loaded on first show from Resources and kept for later shows.
		/// </summary>
		private GameObject _achievePanelPrefab = null;
		/// <summary>
		/// The one panel this manager owns; it is null when no panel is shown.
		/// </summary>
		private GameObject _achievePanelInstance = null;

		public AchievementManager(){
		}

		/// <summary>
		/// The prefab is loaded once and cached; each call destroys a panel still shown and creates a
		/// new one, the tracked instance that HideAchievementUI destroys.
		/// </summary>
		public void ShowAchievementUI() {
			if (this._achievePanelPrefab == null) {
				this._achievePanelPrefab = Resources.Load<GameObject>("Achievement/Achievement Panel UI");
			}
			// Hiding first keeps repeated shows from leaving earlier panels alive.
			this.HideAchievementUI();
			this._achievePanelInstance = GameObject.Instantiate(this._achievePanelPrefab);
		}

		public void HideAchievementUI() {
			if (this._achievePanelInstance != null) {
				GameObject.Destroy(this._achievePanelInstance.gameObject);
				// Clearing the reference makes a second hide a no-op.
				this._achievePanelInstance = null;
			}
		}

	    public AchievementCollection GetAchievement() {
	        return new AchievementCollection();
	    }

	    public AchievementObject GetAchievement(string achievementId) {
	        return new AchievementObject();
	    }

		/// <summary>
		/// A new request object is made per call, so overlapping submissions keep separate
		/// callbacks.
		/// </summary>
		public void SendProgress (string achievementId, long progress, Action<ServerResponseMessage> callback) {
			SubmitProgressRequest request = new SubmitProgressRequest();
			request.OnComplete += (ServerResponseAchievementUnlockMessage response) => {
				// The callback runs on success and on failure alike, so it must inspect ErrorCode
				// itself.
				if (response.ErrorCode == ResponseCode.NO_ERROR) {
					Debug.Log("Send achievement progress success");
				}
				else {
					Debug.Log(string.Format("Send achievement progress failed: {0}", response.ErrorCode));
				}
				if (callback != null) {
					callback(response);
				}
			};
			// GameId, UserId and achievementId are parsed as numbers here. A non-numeric string
			// throws before any request is sent, and the callback is then never called.
			request.SendRequest(
				long.Parse(OnyxManager.Instance.GameId), long.Parse(OnyxManager.Instance.User.Profile.UserId), 
				int.Parse(achievementId), OnyxManager.Instance._apiKey, progress, 
				OnyxManager.Instance.SessionId, OnyxManager.Instance._tokenStr
			);
		}
	}

}
