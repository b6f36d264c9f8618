/*
 * Fetches the active quests for the signed-in user and rebuilds Quests from the server reply.
 * LoadData empties the list at once, attaches a completion handler, then sends the request with
 * the game id, user id, API key, session id and token taken from OnyxManager.Instance. On success
 * the handler turns each QuestData into a new QuestObject, copying its required events into fresh
 * ReqEventObject entries. On success or failure it then hands the response to the caller.
 */
using System;
using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Central.Core.Requests.Central.Quest;
using Renvetra.Onyx.Quest.Core.Responses;
using Renvetra.Onyx.Unity;
using UnityEngine;

namespace Assets.Scripts.Renvetra.Onyx.Object
{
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
			// Cleared before the request goes out, so Quests reads empty until a successful reply
			// arrives, and stays empty if the request fails.
			Quests.Clear();

			GetNewQuestRequest request = new GetNewQuestRequest();
			// Attached before SendRequest, so a completion raised during the send still reaches
			// this handler.
			request.OnComplete += delegate(GetQuestResponses response) {

				if (response.ErrorCode == ResponseCode.NO_ERROR) {
					
					Debug.Log(string.Format ("Load quest data success"));
					foreach(QuestData data in response.ActiveQuests)
					{
						QuestObject quest = new QuestObject();
						quest.QuestId = data.QuestId;
						quest.Desc = data.Desc;
						quest.IconUrl = data.IconUrl;
						quest.RequiredEvents = new List<ReqEventObject>();
						// Each ReqEvent is copied field by field, so the quest holds its own
						// ReqEventObject list rather than the response's objects.
						foreach(ReqEvent reqEvent in data.RequiredEvents) {
							ReqEventObject reqEventObject = new ReqEventObject();
							reqEventObject.EventId = reqEvent.EventId;
							reqEventObject.EventCount = reqEvent.EventCount;
							quest.RequiredEvents.Add(reqEventObject);
						}
						quest.Reward = data.Reward;
						quest.IsHidden = data.IsHidden;
						quest.EndDate = data.EndDate;

						Quests.Add(quest);
					}
				}
				else {
					Debug.Log(string.Format ("Load quest data failed: {0}", response.ErrorCode));
				}

				// Runs on success and failure alike, so callers must check ErrorCode before
				// trusting Quests.
				if (callback != null) {
					callback(response);
				}
			};
			
			// GameId and the profile UserId must be numeric strings, or Int64.Parse throws before
			// anything is sent.
			request.SendRequest(Int64.Parse(OnyxManager.Instance.GameId), Int64.Parse(OnyxManager.Instance.User.Profile.UserId), 
			                    OnyxManager.Instance._apiKey, OnyxManager.Instance.SessionId, OnyxManager.Instance._tokenStr);
		}
	}
}
