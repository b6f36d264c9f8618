/*
 * Fetches the regular item packs offered in the shop and rebuilds ItemPacks from the reply.
 * LoadData clears the list, attaches a handler, and sends the request with the session, the token
 * and Config.SecretKey. The handler builds one ItemPackRegObject per pack, copying names, contents
 * and sale window into new lists and giving each pack an Id and a Price. It then passes the
 * response to the caller on success or failure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Renvetra.Onyx.Core.Messages;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Market.Core.Responses;
using Renvetra.Onyx.Central.Core.Requests;
using Renvetra.Onyx.Central.Core.Requests.Central.Market;
using Renvetra.Onyx.Core;

namespace Renvetra.Onyx.Unity.Object
{
	public class RegShopObject
	{
		public List<ItemPackRegObject>		ItemPacks;

		public RegShopObject()
		{
			ItemPacks = new List<ItemPackRegObject>();
		}

		public void LoadData(Action<ServerResponseMessage> callback)
		{
			// Emptied at once, so the shop shows no packs until a successful reply, and none after
			// a failure.
			ItemPacks.Clear();

			GetRegularPackRequest request = new GetRegularPackRequest();
			request.OnComplete += delegate(GetRegularPacksResponse response) {

				if (response.ErrorCode == ResponseCode.NO_ERROR) {
						
					Debug.Log(string.Format ("Load item pack data success"));
					int index = 0;
					foreach(ItemPack p in response.ItemPacks)
					{
						ItemPackRegObject obj = new ItemPackRegObject();
						obj.Name = p.Name;
						obj.Desc = p.Desc;
						// Fresh lists are made and filled with AddRange, so later changes to one
						// pack's lists do not alter the reply's lists; the elements themselves are
						// shared.
						obj.ContainedItem = new List<Renvetra.Onyx.Market.Core.Responses.Data.ContainedItems>();
						obj.ContainedItem.AddRange(p.ContainedItem);
						obj.ContainedCurrencyGet = new List<Renvetra.Onyx.Market.Core.Responses.Data.CurrencyGets>();
						obj.ContainedCurrencyGet.AddRange(p.ContainedCurrency);
						obj.ContainedPaid = new List<Renvetra.Onyx.Market.Core.Responses.Data.CurrencyPaids>();
						obj.ContainedPaid.AddRange(p.CurrencyPaid);
						obj.IsTimeLimited = p.IsTimeLimited;
						obj.StartTime = p.StartTime;
						obj.EndTime = p.EndTime;
						obj.QtyLimit = p.QtyLimit;
						// The Id depends only on position: the first pack gets "dummy-0".
						obj.Id = string.Concat("dummy-", index);
						obj.Price = 999;
						index++;

						ItemPacks.Add(obj);
					}
				}
				else {
					Debug.Log(string.Format ("Load item pack data failed: {0}", response.ErrorCode));
				}

				// Runs whatever the ErrorCode, so callers must check it.
				if (callback != null) {
					callback(response);
				}
			};

			OnyxManager onyx = OnyxManager.Instance;
			// A non-numeric GameId or UserId makes Int64.Parse throw before the request is sent.
			request.SendRequest(Int64.Parse(onyx.GameId), Int64.Parse(onyx.User.Profile.UserId), onyx.SessionId, 
			                    onyx._tokenStr, Config.SecretKey);
		}
	}
}
