/*
 * Sends a batch of quest events for the signed-in user and hands the server's
 * QuestProgressResponse to OnComplete.
 */
namespace Renvetra.Onyx.Central.Core.Requests.Central.Quest
{
    using Renvetra.Onyx.Quest.Core.Messages;
    using Renvetra.Onyx.Quest.Core.Responses;
    using Renvetra.Onyx.Unity.Utils;

    public class UpdateQuestProgressRequest : OnyxRequest<QuestProgressResponse>
    {
        public void SendRequest(long gameId, long userId, string apiKey, string sessionId, string token, EventBatchData[] progress)
        {
            SendEventMessage req = new SendEventMessage();
            // The array is stored as given; an empty or null batch is sent as is.
            req.EventBatch = progress;
            SendAuth(ServerApiUrl.Instance.ServerUrl + ServerApiUrl.Instance.QuestSendEvent, req,
                     gameId, userId, apiKey, sessionId, token);
        }
    }
}
