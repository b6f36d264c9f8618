/*
 * Fetches the achievement list from the server and rebuilds Achievements from the reply. LoadData
 * clears the list, attaches a handler, and sends the request with credentials from
 * OnyxManager.Instance. The handler copies name, description and image URL into new
 * AchievementObject entries, then passes the response to the caller whether or not it succeeded.
 */
using System;
using System.Collections.Generic;
using Renvetra.Onyx.Central.Core.Messages.Responses;
using Renvetra.Onyx.Central.Core.Requests.Central.Achievement;
using Renvetra.Onyx.Core.Messages;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Unity;
using UnityEngine;

namespace Renvetra.Onyx.Unity.Object
{
	[Serializable]
	public class AchievementCollection
	{
		public List<AchievementObject>		Achievements;

		public AchievementCollection()
		{
			Achievements = new List<AchievementObject>();
		}

		public void LoadData(Action<ServerResponseMessage> callback)
		{
			// Emptied before sending, so the list stays empty if the request fails.
			Achievements.Clear();

			GetAchievementRequest request = new GetAchievementRequest();
			request.OnComplete += delegate(ServerResponseAchievementMessage response) {

				if (response.ErrorCode == ResponseCode.NO_ERROR) {
					
					Debug.Log(string.Format ("Load achievement data success"));
					int index = 0;
					foreach(AchievementData data in response.MultiData)
					{
						AchievementObject obj = new AchievementObject();
						// Ids come from the position in the reply, not from the data: the third
						// entry gets "achievement-2". The same achievement can get a different Id
						// if the server changes its order.
						obj.Id = string.Concat("achievement-", index);
						obj.Name = data.Name;
						obj.Description = data.Description;
						obj.ImageUrl = data.ImageUrl;

						Achievements.Add(obj);

						index++;
					}
				}
				else {
					Debug.Log(string.Format ("Load achievement data failed: {0}", response.ErrorCode));
				}

				// Called on failure too; check ErrorCode.
				if (callback != null) {
					callback(response);
				}
			};

			OnyxManager onyx = OnyxManager.Instance;
			request.SendRequest(Int64.Parse(onyx.GameId), Int64.Parse(onyx.User.Profile.UserId), onyx._apiKey, onyx.SessionId, onyx._tokenStr);
		}
	}
}
