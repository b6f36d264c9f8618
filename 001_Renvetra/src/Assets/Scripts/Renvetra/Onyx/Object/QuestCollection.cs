using System;
using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Central.Core.Requests.Central.Quest;
using Renvetra.Onyx.Quest.Core.Responses;
using Renvetra.Onyx.Unity;
using UnityEngine;

namespace Assets.Scripts.Renvetra.Onyx.Object
{
	/// <summary>
	/// Holds the active quests from the last LoadData; the list is cleared at the start of every
	/// load.
	/// </summary>
	[Serializable]
	public class QuestCollection
	{
		public List<QuestObject>		Quests;

		public QuestCollection()
		{
			Quests = new List<QuestObject>();
		}

		public void LoadData(Action<ServerResponseMessage> callback)
		{
			// Emptied before the request, so it stays empty if loading fails.
			Quests.Clear();

			GetNewQuestRequest request = new GetNewQuestRequest();
			request.OnComplete += delegate(GetQuestResponses response) {

				if (response.ErrorCode == 0) {
					
					Debug.Log(string.Format ("Load quest data success"));
					foreach(QuestData data in response.ActiveQuests)
					{
						QuestObject obj = new QuestObject();
						obj.QuestId = data.QuestId;
						obj.Desc = data.Desc;
						obj.IconUrl = data.IconUrl;
						// Required events are copied into client objects so the list no longer
						// shares entries with the response data.
						obj.RequiredEvents = new List<ReqEventObject>();
						foreach(ReqEvent reqEvent in data.RequiredEvents) {
							ReqEventObject obj2 = new ReqEventObject();
							obj2.EventId = reqEvent.EventId;
							obj2.EventCount = reqEvent.EventCount;
							obj.RequiredEvents.Add(obj2);
						}
						obj.Reward = data.Reward;
						obj.IsHidden = data.IsHidden;
						obj.EndDate = data.EndDate;

						Quests.Add(obj);
					}
				}
				else {
					Debug.Log(string.Format ("Load quest data failed: {0}", response.ErrorCode));
				}

				// Runs on success and on failure, and callers must inspect ErrorCode.
				if (callback != null) {
					callback(response);
				}
			};
			
			// Throws before any request is sent if GameId or UserId is not numeric.
			request.SendRequest(Int64.Parse(OnyxManager.Instance.GameId), Int64.Parse(OnyxManager.Instance.User.Profile.UserId), 
			                    OnyxManager.Instance._apiKey, OnyxManager.Instance.SessionId, OnyxManager.Instance._tokenStr);
		}
	}
}
