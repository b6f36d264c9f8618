/*
 * Posts a get-achievement message to the achievement server and delivers a decoded
 * ServerResponseAchievementMessage to OnComplete. The constructor binds the HttpRequest's done
 * event to OnRequestDone. SendRequest builds the message from the caller's auth values, wraps it
 * and posts it, and the reply comes back through OnRequestDone.
 */
namespace Renvetra.Onyx.Central.Core.Requests.Central.Achievement {
	using UnityEngine;
	using Renvetra.Onyx.Core.Messages;
	using Renvetra.Onyx.Core.Utils;
	using Renvetra.Onyx.Unity.Utils;

	using Renvetra.Onyx.Central.Core.Messages;
	using Renvetra.Onyx.Central.Core.Messages.Responses;

	using Renvetra.Onyx.Core.Messages.Responses;
	using UnityEngine.Events;

	public class GetAchievementRequest
	{
		/// <summary>
		/// This is the only way a result reaches the caller; if no listener is attached when the
		/// reply arrives, the response is dropped.
		/// </summary>
		public UnityAction<ServerResponseAchievementMessage> OnComplete;
		private HttpRequest _request;

		public GetAchievementRequest() {
			this._request = new HttpRequest();
			this._request.OnRequestDone.AddListener(this.OnRequestDone);
		}

		public void SendRequest(
			long gameId, long userId, string apiKey,
			string sessionId, string token)
		{
			string url = ServerApiUrl.Instance.ServerAchievementUrl + ServerApiUrl.Instance.AchievementGetAchievement;
			
			GetAchivementMessage req = new GetAchivementMessage();
			req.GameId = gameId;
			req.UserId = userId;
			req.ApiKey = apiKey;
			req.SessionId = sessionId;
			req.Token = token;
			
			// `as` yields null if WrapMessage returns an object that is not a
			// GetAchivementMessage.
			req = MessageHelper.WrapMessage(req) as GetAchivementMessage;
			
			this._request.DoHttpPostRequest(url, req);
		}

		private void OnRequestDone() {
			Debug.Log(this._request.Output);
			ServerResponseAchievementMessage response;

			// Listeners always get a non-null response and should test ErrorCode. A transport
			// error gives CONNECTION_ISSUE, and a body that decodes to null gives
			// CONNECTION_ISSUE_DECODE_FAIL.
			if (!this._request.IsError)
			{
				response = JsonUtility.Decode<ServerResponseAchievementMessage>(this._request.Output);
				if (response == null)
				{
					response = new ServerResponseAchievementMessage();
					response.ErrorCode = ResponseCode.CONNECTION_ISSUE_DECODE_FAIL;
				}
			}
			else {
				response = new ServerResponseAchievementMessage();
				response.ErrorCode = ResponseCode.CONNECTION_ISSUE;
			}

			if (OnComplete != null) {
				OnComplete(response);
			}
		}
	}
}
