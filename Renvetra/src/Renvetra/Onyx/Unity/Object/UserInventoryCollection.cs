/*
 * Fetches the user's inventory from the server and rebuilds UserInventories as item id and
 * quantity pairs. LoadData clears the list, subscribes to the reply, and sends the request with
 * the session, the token and Config.SecretKey. On success each entry in the reply becomes a
 * UserInventoryObject; on success or failure the response then goes to the caller.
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
	public class UserInventoryCollection
	{
		public List<UserInventoryObject>	UserInventories;

		public UserInventoryCollection()
		{
			UserInventories = new List<UserInventoryObject>();
		}

		public void LoadData(Action<ServerResponseMessage> callback)
		{
			// Cleared before the request, so the list is empty until a successful reply, and stays
			// empty after a failure.
			UserInventories.Clear();

			GetUserInventoryRequest request = new GetUserInventoryRequest();
			request.OnComplete += delegate(GetUserInventoryResponse response) {

				if (response.ErrorCode == ResponseCode.NO_ERROR) {
						
					Debug.Log(string.Format ("Load user inventory success"));
					foreach(UserInventory inv in response.UserInventories)
					{
						UserInventoryObject obj = new UserInventoryObject();
						obj.ItemId = inv.ItemId;
						obj.Qty = inv.Qty;

						UserInventories.Add(obj);
					}
				}
				else {
					Debug.Log(string.Format ("Load user inventory failed: {0}", response.ErrorCode));
				}

				// The callback gets the response whatever the outcome, so it must check ErrorCode.
				if (callback != null) {
					callback(response);
				}
			};

			OnyxManager onyx = OnyxManager.Instance;
			request.SendRequest(Int64.Parse(onyx.GameId), Int64.Parse(onyx.User.Profile.UserId), onyx.SessionId, 
			                    onyx._tokenStr, Config.SecretKey);
		}
	}

	/// <summary>
	/// One inventory entry: an item id and its quantity.
	/// </summary>
	public class UserInventoryObject
	{
		public string ItemId;
		public int	  Qty;

		public UserInventoryObject()
		{
		}
	}
}
