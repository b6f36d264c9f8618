/*
 * Reports a player's progress value on one achievement to the achievement server and delivers the
 * decoded unlock response to OnComplete. The constructor binds the HttpRequest's done event to
 * OnRequestDone before any send. SendRequest fills a SubmitProgressMessage with the game, user,
 * achievement id, progress and auth values, then wraps and posts it. The reply is turned into a
 * response object in OnRequestDone.
 */
namespace Renvetra.Onyx.Central.Core.Requests.Central.Achievement {
	using System;
	using UnityEngine;
	using Renvetra.Onyx.Core.Messages;
	using Renvetra.Onyx.Core.Utils;
	using Renvetra.Onyx.Unity.Utils;

	using Renvetra.Onyx.Central.Core.Messages;
	using Renvetra.Onyx.Central.Core.Messages.Responses;

	using Renvetra.Onyx.Core.Messages.Responses;
	using UnityEngine.Events;

	public class SubmitProgressRequest
	{
		/// <summary>
		/// A response reaches the caller only through this delegate; it is invoked once per
		/// completed request.
		/// </summary>
		public UnityAction<ServerResponseAchievementUnlockMessage> OnComplete;
		private HttpRequest _request;

		public SubmitProgressRequest() {
			this._request = new HttpRequest();
			this._request.OnRequestDone.AddListener(this.OnRequestDone);
		}

		public void SendRequest(
			long gameId, long userId, int achievementId, string apiKey, long progress,
			string sessionId, string token)
		{
			string url = ServerApiUrl.Instance.ServerAchievementUrl + ServerApiUrl.Instance.AchievementSubmitProgress;
			
			SubmitProgressMessage req = new SubmitProgressMessage();
			req.GameId = gameId;
			req.UserId = userId;
			req.AchievementId = achievementId;
			req.ApiKey = apiKey;
			req.Progress = progress;
			req.SessionId = sessionId;
			req.Token = token;
			
			// Wrapping happens after every field is set. `as` gives null if the wrapped object is
			// not a SubmitProgressMessage.
			req = MessageHelper.WrapMessage(req) as SubmitProgressMessage;
			
			this._request.DoHttpPostRequest(url, req);
		}

		private void OnRequestDone() {
			Debug.Log(this._request.Output);
			ServerResponseAchievementUnlockMessage response;

			// Neither failure path yields null. A transport error maps to CONNECTION_ISSUE, and an
			// undecodable body maps to CONNECTION_ISSUE_DECODE_FAIL.
			if (!this._request.IsError)
			{
				response = JsonUtility.Decode<ServerResponseAchievementUnlockMessage>(this._request.Output);
				if (response == null)
				{
					response = new ServerResponseAchievementUnlockMessage();
					response.ErrorCode = ResponseCode.CONNECTION_ISSUE_DECODE_FAIL;
				}
			}
			else {
				response = new ServerResponseAchievementUnlockMessage();
				response.ErrorCode = ResponseCode.CONNECTION_ISSUE;
			}

			if (OnComplete != null) {
				OnComplete(response);
			}
		}
	}
}
