/*
 * Requests a new quest for the signed-in user; the message carries only the auth fields, which
 * SendAuth fills and signs.
 */
namespace Renvetra.Onyx.Central.Core.Requests.Central.Quest
{
    using Renvetra.Onyx.Core.Messages;
    using Renvetra.Onyx.Quest.Core.Responses;
    using Renvetra.Onyx.Unity.Utils;

    public class GetNewQuestRequest : OnyxRequest<GetQuestResponses>
    {
        public void SendRequest(long gameId, long userId, string apiKey, string sessionId, string token)
        {
            SendAuth(ServerApiUrl.Instance.ServerUrl + ServerApiUrl.Instance.QuestGetNewQuest, new AuthMessage(),
                     gameId, userId, apiKey, sessionId, token);
        }
    }
}
