/*
 * Owns the quest panel and the quest server calls. ShowQuestUI loads the panel prefab from
 * Resources once, then instantiates a fresh panel that HideQuestUI later destroys. GetQuest
 * returns a new quest collection that the caller must load itself. SendProgress builds an update
 * request, logs the outcome and passes the response to the caller. It sends the game id, user id,
 * API key, session id and token from OnyxManager along with the event batch.
 */
using UnityEngine;
using System;

using Renvetra.Onyx.Core.Messages;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Unity;
using Renvetra.Onyx.Unity.Object;

using Renvetra.Onyx.Central.Core.Requests;
using Renvetra.Onyx.Central.Core.Requests.Central.Admin;
using Renvetra.Onyx.Central.Core.Requests.Central;
using Renvetra.Onyx.Quest.Core.Responses;
using Assets.Scripts.Renvetra.Onyx.Object;
using Renvetra.Onyx.Quest.Core.Messages;
using Renvetra.Onyx.Central.Core.Requests.Central.Quest;

namespace Renvetra.Onyx.Unity
{
    [Serializable]
    public class QuestManager
    {
        /// <summary>
        /// Cached after the first load, so later shows skip Resources.Load.
        /// </summary>
        private GameObject _questPanelPrefab;
        private GameObject _questPanelInstance;

        public QuestManager()
        {
        }

        /// <summary>
        /// Show the Quest UI.
        /// </summary>
        public void ShowQuestUI() 
        {
            if (_questPanelPrefab == null)
                _questPanelPrefab = Resources.Load<GameObject>("Quest/Quest UI");

			// Each call destroys a panel still shown and creates a new one, the one HideQuestUI destroys.
			HideQuestUI();
			_questPanelInstance = UnityEngine.Object.Instantiate(_questPanelPrefab);
		}

        /// <summary>
        /// Hides the Quest UI.
        /// </summary>
        public void HideQuestUI()
        {
            if (_questPanelInstance != null)
            {
                UnityEngine.Object.Destroy(_questPanelInstance.gameObject);
                // Destroy only takes effect later in the frame, so the field is cleared now to
                // stop a repeat call from destroying the same panel twice.
                _questPanelInstance = null;
            }
        }

        public QuestCollection GetQuest()
        {
            return new QuestCollection();
        }

        /// <summary>
        /// Send Quest progress.
        /// </summary>
        /// <param name="progress">Progress.</param>
        public void SendProgress(string QuestId, EventBatchData[] progress, System.Action<ServerResponseMessage> callback)
        {
            var request = new UpdateQuestProgressRequest();
            request.OnComplete += (QuestProgressResponse response) =>
            {
                if (response.ErrorCode == ResponseCode.NO_ERROR)
                {
                    Debug.Log("Send Quest progress success");
                }
                else
                {
                    Debug.Log(string.Format("Send Quest progress failed: {0}", response.ErrorCode));
                }

                // The callback is optional; the outcome is logged either way.
                if (callback != null)
                {
                    callback(response);
                }
            };

            // long.Parse throws FormatException when GameId or the profile's UserId is not a
            // decimal integer, such as "" or "abc", and in that case the request is never sent.
            request.SendRequest
            (
                long.Parse(OnyxManager.Instance.GameId), 
                long.Parse(OnyxManager.Instance.User.Profile.UserId), 
                OnyxManager.Instance._apiKey,
                OnyxManager.Instance.SessionId,
                OnyxManager.Instance._tokenStr,
                progress                
            );
        }
    }
}
