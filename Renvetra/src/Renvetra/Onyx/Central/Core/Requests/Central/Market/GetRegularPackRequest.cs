/*
 * Lists regular item packs from the market server's GetRegularPack endpoint and delivers a
 * GetRegularPacksResponse to OnComplete. The constructor ties the HttpRequest's done event to
 * OnRequestDone. SendRequest posts a wrapped BuyRegularPackMessage carrying only auth values.
 */
namespace Renvetra.Onyx.Central.Core.Requests.Central.Market {
	using UnityEngine;
	using Renvetra.Onyx.Core.Messages;
	using Renvetra.Onyx.Core.Utils;
	using Renvetra.Onyx.Unity.Utils;

	using Renvetra.Onyx.Login.Core;
	using Renvetra.Onyx.Login.Core.Messages;
	using Renvetra.Onyx.Login.Core.Responses;

	using Renvetra.Onyx.Market.Core.Messages;
	using Renvetra.Onyx.Market.Core.Responses;
	using UnityEngine.Events;
	using Renvetra.Onyx.Market.Core.RequestItems;

	public class GetRegularPackRequest
	{
		public UnityAction<GetRegularPacksResponse> OnComplete;
		private HttpRequest _request;

		public GetRegularPackRequest() {
			this._request = new HttpRequest();
			this._request.OnRequestDone.AddListener(this.OnRequestDone);
		}

		public void SendRequest(long gameId, long userId, string sessionId, string token, string apiKey) {
			string url = ServerApiUrl.Instance.ServerMarketUrl + "/v1/api/RegularShop/GetRegularPack/";
			
			// It reuses the buy message type, but only the auth fields are assigned, so ItemPackId
			// and PriceIndex stay at their defaults.
			BuyRegularPackMessage req = new BuyRegularPackMessage();
			req.GameId = gameId;
			req.UserId = userId;
			req.SessionId = sessionId;
			req.ApiKey = apiKey;
			req.Token = token;
			
			// `as` gives null if WrapMessage returns another type.
			req = MessageHelper.WrapMessage(req) as BuyRegularPackMessage;
			
			this._request.DoHttpPostRequest(url, req);
		}
		
		private void OnRequestDone() {
			Debug.Log(this._request.Output);
			GetRegularPacksResponse response;

			// The handler never passes null. A transport error maps to CONNECTION_ISSUE, and a
			// failed decode maps to CONNECTION_ISSUE_DECODE_FAIL.
			if (!this._request.IsError)
			{
				response = JsonUtility.Decode<GetRegularPacksResponse>(this._request.Output);
				if (response == null)
				{
					response = new GetRegularPacksResponse();
					response.ErrorCode = ResponseCode.CONNECTION_ISSUE_DECODE_FAIL;
				}
			}
			else {
				response = new GetRegularPacksResponse();
				response.ErrorCode = ResponseCode.CONNECTION_ISSUE;
			}

			if (OnComplete != null) {
				OnComplete(response);
			}
		}
	}
}
