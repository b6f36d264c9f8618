/*
 * Requests the signed-in user's own profile. It posts an AuthMessage carrying game, user, session,
 * token and api key to the GetSelfProfile login endpoint. The constructor binds OnRequestDone to
 * the HttpRequest's done event. That handler decodes the reply into a GetSelfProfileResponse and
 * passes it to OnComplete.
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
	
	public class GetSelfProfileRequest
	{
		public UnityAction<GetSelfProfileResponse> OnComplete;
		private HttpRequest _request;

		public GetSelfProfileRequest() {
			this._request = new HttpRequest();
			this._request.OnRequestDone.AddListener(this.OnRequestDone);
		}

		public void SendRequest(
			long gameId, long userId,
			string sessionId, string token, string apiKey)
		{
			string url = ServerApiUrl.Instance.ServerUrl + "/v1/api/login/GetSelfProfile/";
			
			AuthMessage req = new AuthMessage();
			req.GameId = gameId;
			req.UserId = userId;
			req.SessionId = sessionId;
			req.ApiKey = apiKey;
			req.Token = token;
			
			// `as` yields null if WrapMessage returns something other than an AuthMessage.
			req = MessageHelper.WrapMessage(req) as AuthMessage;
			
			this._request.DoHttpPostRequest(url, req);
		}

		private void OnRequestDone() {
			Debug.Log(this._request.Output);
			GetSelfProfileResponse response;

			// Listeners must check ErrorCode. A transport error gives CONNECTION_ISSUE, and a null
			// decode gives CONNECTION_ISSUE_DECODE_FAIL; the response itself is never null.
			if (!this._request.IsError)
			{
				response = JsonUtility.Decode<GetSelfProfileResponse>(this._request.Output);
				if (response == null)
				{
					response = new GetSelfProfileResponse();
					response.ErrorCode = ResponseCode.CONNECTION_ISSUE_DECODE_FAIL;
				}
			}
			else {
				response = new GetSelfProfileResponse();
				response.ErrorCode = ResponseCode.CONNECTION_ISSUE;
			}

			if (OnComplete != null) {
				OnComplete(response);
			}
		}
	}
}
