/*
 * Buys a regular item pack for a user. It posts a BuyRegularPackMessage with auth values, the pack
 * id and the chosen price index to the shop's BuyRegularPack endpoint. The constructor binds
 * OnRequestDone to the HttpRequest's done event. The handler decodes the reply into a
 * UserRegularPackBoughtResponse and gives it to OnComplete.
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

	public class BuyRegularPackRequest
	{
		public UnityAction<UserRegularPackBoughtResponse> OnComplete;
		private HttpRequest _request;

		public BuyRegularPackRequest() {
			this._request = new HttpRequest();
			this._request.OnRequestDone.AddListener(this.OnRequestDone);
		}

		public void SendRequest(long gameId, long userId, string sessionId, string token, string apiKey, string packId, int priceIndex) {
			// This URL is a fixed literal, not built from ServerApiUrl, so changing the server
			// base URLs does not move this endpoint.
			string url = "https://platform.example/market/v1/api/shop/BuyRegularPack/";
			
			BuyRegularPackMessage req = new BuyRegularPackMessage();
			req.GameId = gameId;
			req.UserId = userId;
			req.SessionId = sessionId;
			req.ApiKey = apiKey;
			req.Token = token;
			req.ItemPackId = packId;
			req.PriceIndex = priceIndex;

			req = MessageHelper.WrapMessage(req) as BuyRegularPackMessage;
			
			this._request.DoHttpPostRequest(url, req);
		}
		
		private void OnRequestDone() {
			Debug.Log(this._request.Output);
			UserRegularPackBoughtResponse response;

			// Listeners always receive a response object. Connection failure sets
			// CONNECTION_ISSUE, and a null decode sets CONNECTION_ISSUE_DECODE_FAIL.
			if (!this._request.IsError)
			{
				response = JsonUtility.Decode<UserRegularPackBoughtResponse>(this._request.Output);
				if (response == null)
				{
					response = new UserRegularPackBoughtResponse();
					response.ErrorCode = ResponseCode.CONNECTION_ISSUE_DECODE_FAIL;
				}
			}
			else {
				response = new UserRegularPackBoughtResponse();
				response.ErrorCode = ResponseCode.CONNECTION_ISSUE;
			}

			if (OnComplete != null) {
				OnComplete(response);
			}
		}
	}
}
