/*
 * Fetches a user profile from the GetUserProfile login endpoint with an AuthMessage of game, user,
 * session, token and api key. The constructor attaches OnRequestDone to the HttpRequest's
 * completion event. SendRequest wraps and posts the message. The handler decodes the reply into a
 * GetUserProfileResponse and hands it to OnComplete.
 */
namespace Renvetra.Onyx.Central.Core.Requests.Central.Login {
	using UnityEngine;
	using Renvetra.Onyx.Core.Messages;
	using Renvetra.Onyx.Core.Utils;
	using Renvetra.Onyx.Unity.Utils;

	using Renvetra.Onyx.Login.Core;
	using Renvetra.Onyx.Login.Core.Messages;
	using Renvetra.Onyx.Login.Core.Responses;

	using Renvetra.Onyx.Core.Messages.Responses;
	using UnityEngine.Events;
	
	public class GetUserProfileRequest
	{
		public UnityAction<GetUserProfileResponse> OnComplete;
		private HttpRequest _request;

		public GetUserProfileRequest() {
			this._request = new HttpRequest();
			this._request.OnRequestDone.AddListener(this.OnRequestDone);
		}

		public void SendRequest(
			long gameId, long userId,
			string sessionId, string token, string apiKey) {
			
			string url = ServerApiUrl.Instance.ServerUrl + "/v1/api/login/GetUserProfile/";
			
			AuthMessage req = new AuthMessage();
			req.GameId = gameId;
			req.UserId = userId;
			req.SessionId = sessionId;
			req.ApiKey = apiKey;
			req.Token = token;
			
			// The cast with `as` leaves req null if the wrapped result is not an AuthMessage.
			req = MessageHelper.WrapMessage(req) as AuthMessage;
			
			this._request.DoHttpPostRequest(url, req);
		}
		
		private void OnRequestDone() {
			Debug.Log(this._request.Output);
			GetUserProfileResponse response;

			// On a transport error or a body that decodes to null, a fresh response carries
			// CONNECTION_ISSUE or CONNECTION_ISSUE_DECODE_FAIL instead of null.
			if (!this._request.IsError)
			{
				response = JsonUtility.Decode<GetUserProfileResponse>(this._request.Output);
				if (response == null)
				{
					response = new GetUserProfileResponse();
					response.ErrorCode = ResponseCode.CONNECTION_ISSUE_DECODE_FAIL;
				}
			}
			else {
				response = new GetUserProfileResponse();
				response.ErrorCode = ResponseCode.CONNECTION_ISSUE;
			}

			if (OnComplete != null) {
				OnComplete(response);
			}
		}
	}
}
