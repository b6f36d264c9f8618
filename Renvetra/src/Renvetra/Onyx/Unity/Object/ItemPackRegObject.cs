/*
 * Describes one regular item pack: its contents, its price, its sale window and its quantity
 * limit. BuyPack sends a purchase request for this pack's Id and Price, authenticated with the
 * session, the token and Config.SecretKey. It logs the outcome and forwards the typed response to
 * the caller; it changes no field on this object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Renvetra.Onyx.Core.Messages;
using Renvetra.Onyx.Market.Core.Responses;
using Renvetra.Onyx.Market.Core.Responses.Data;
using Renvetra.Onyx.Central.Core.Requests;
using Renvetra.Onyx.Central.Core.Requests.Central.Market;
using Renvetra.Onyx.Core;

namespace Renvetra.Onyx.Unity.Object
{
	[Serializable]
	public class ItemPackRegObject
	{
		public string				Id;
		public int					Price;
		public string				Name;
		public string				Desc;
		public List<ContainedItems> ContainedItem;
		public List<CurrencyGets>	ContainedCurrencyGet;
		public List<CurrencyPaids>	ContainedPaid;
		public bool					IsTimeLimited;
		public DateTime				StartTime;
		public DateTime 			EndTime;
		public int					QtyLimit;

		public ItemPackRegObject()
		{
		}

		public void BuyPack(Action<UserRegularPackBoughtResponse> callback)
		{
			BuyRegularPackRequest request = new BuyRegularPackRequest();
			// Subscribed before SendRequest, so a completion raised during the send is not missed.
			request.OnComplete += delegate(UserRegularPackBoughtResponse response) {

				if (response.ErrorCode == ResponseCode.NO_ERROR) {
						
					Debug.Log(string.Format ("Buy pack success"));
				}
				else {
					Debug.Log(string.Format ("Buy pack failed: {0}", response.ErrorCode));
				}

				// The callback receives the response on success and on failure, so it must read
				// ErrorCode itself.
				if (callback != null) {
					callback(response);
				}
			};


			// Id and Price are sent exactly as they are stored here, so they must be set before
			// buying. A non-numeric GameId or UserId makes Int64.Parse throw before the request is
			// sent.
			request.SendRequest(Int64.Parse(OnyxManager.Instance.GameId), Int64.Parse(OnyxManager.Instance.User.Profile.UserId), 
			                    OnyxManager.Instance.SessionId, OnyxManager.Instance._tokenStr, Config.SecretKey, 
			                    Id, Price);
		}
	}
}
