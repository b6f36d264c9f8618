/*
 * Sends a Facebook id and token with the game id to the login endpoint and delivers the decoded
 * FbLoginResponseMessage to OnComplete. The constructor wires the HttpRequest's done event to
 * OnRequestDone, and SendRequest posts the wrapped message. No session, user id or api key is
 * sent.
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
	using Renvetra.Onyx.Login.Core.Enums;
	using Renvetra.Onyx.Core.Enums;
	
	public class FbLoginRequest
	{
		public UnityAction<FbLoginResponseMessage> OnComplete;
		private HttpRequest _request;

		public FbLoginRequest() {
			this._request = new HttpRequest();
			this._request.OnRequestDone.AddListener(this.OnRequestDone);
		}

		public void SendRequest(long gameId, string fbid, string fbToken) {
			// The endpoint path is appended to ServerApiUrl.ServerUrl, so it follows whatever base
			// that singleton holds.
			string url = ServerApiUrl.Instance.ServerUrl + "/v1/api/login/FbLogin/";
			
			FbLoginMessage req = new FbLoginMessage();
			req.FbId = fbid;
			req.FbToken = fbToken;
			req.GameId = gameId;
			
			req = MessageHelper.WrapMessage(req) as FbLoginMessage;
			
			this._request.DoHttpPostRequest(url, req);
		}
		
		private void OnRequestDone() {
			Debug.Log(this._request.Output);
			FbLoginResponseMessage response;

			// Failures come back as a new response carrying CONNECTION_ISSUE or
			// CONNECTION_ISSUE_DECODE_FAIL, never as null.
			if (!this._request.IsError)
			{
				response = JsonUtility.Decode<FbLoginResponseMessage>(this._request.Output);
				if (response == null)
				{
					response = new FbLoginResponseMessage();
					response.ErrorCode = ResponseCode.CONNECTION_ISSUE_DECODE_FAIL;
				}
			}
			else {
				response = new FbLoginResponseMessage();
				response.ErrorCode = ResponseCode.CONNECTION_ISSUE;
			}

			if (OnComplete != null) {
				OnComplete(response);
			}
		}
	}
}
