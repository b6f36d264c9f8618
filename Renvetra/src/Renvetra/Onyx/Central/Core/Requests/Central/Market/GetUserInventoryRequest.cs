/*
 * Fetches a user's inventory from the market server's GetUserInventory endpoint with an
 * AuthMessage of game, user, session, token and api key. The constructor binds OnRequestDone to
 * the HttpRequest's done event. The handler decodes the reply into a GetUserInventoryResponse and
 * passes it to OnComplete.
 */
namespace Renvetra.Onyx.Central.Core.Requests.Central.Market {
	using UnityEngine;
	using Renvetra.Onyx.Core.Messages;
	using Renvetra.Onyx.Core.Utils;
	using Renvetra.Onyx.Unity.Utils;

	using Renvetra.Onyx.Market.Core.Messages;
	using Renvetra.Onyx.Market.Core.Responses;
	using UnityEngine.Events;
	using Renvetra.Onyx.Market.Core.RequestItems;

	public class GetUserInventoryRequest {
		public UnityAction<GetUserInventoryResponse> OnComplete;
		private HttpRequest _request;

		public GetUserInventoryRequest() {
			this._request = new HttpRequest();
			this._request.OnRequestDone.AddListener(this.OnRequestDone);
		}

		public void SendRequest(long gameId, long userId, string sessionId, string token, string apiKey) {
			string url = ServerApiUrl.Instance.ServerMarketUrl + "/v1/api/RegularShop/GetUserInventory/";
			
			AuthMessage req = new AuthMessage();
			req.GameId = gameId;
			req.UserId = userId;
			req.SessionId = sessionId;
			req.ApiKey = apiKey;
			req.Token = token;

			// `as` yields null if the wrapped object is not an AuthMessage.
			req = MessageHelper.WrapMessage(req) as AuthMessage;
			
			this._request.DoHttpPostRequest(url, req);
		}
		
		private void OnRequestDone() {
			Debug.Log(this._request.Output);
			GetUserInventoryResponse response;

			// A transport error gives CONNECTION_ISSUE, and a body that decodes to null gives
			// CONNECTION_ISSUE_DECODE_FAIL. Either way OnComplete gets a non-null response.
			if (!this._request.IsError)
			{
				response = JsonUtility.Decode<GetUserInventoryResponse>(this._request.Output);
				if (response == null)
				{
					response = new GetUserInventoryResponse();
					response.ErrorCode = ResponseCode.CONNECTION_ISSUE_DECODE_FAIL;
				}
			}
			else {
				response = new GetUserInventoryResponse();
				response.ErrorCode = ResponseCode.CONNECTION_ISSUE;
			}

			if (OnComplete != null) {
				OnComplete(response);
			}
		}
	}
}
