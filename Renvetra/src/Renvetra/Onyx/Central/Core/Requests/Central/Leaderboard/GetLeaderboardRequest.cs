/*
 * Fetches one page of a leaderboard for a signed-in user, and OnComplete receives a
 * ServerResponseLeaderboardMessage.
 */
namespace Renvetra.Onyx.Central.Core.Requests.Central.Leaderboard
{
    using Renvetra.Onyx.Leaderboard.Core.Messages;
    using Renvetra.Onyx.Leaderboard.Core.Messages.Responses;
    using Renvetra.Onyx.Unity.Utils;

    public class GetLeaderboardRequest : OnyxRequest<ServerResponseLeaderboardMessage>
    {
        /// <summary>
        /// Pages start at 1.
        /// </summary>
        public void SendRequest(long gameId, long userId, int leaderboardId, int page, string apiKey, string sessionId, string token)
        {
            GetLeaderboardMessage req = new GetLeaderboardMessage();
            req.LeaderboardId = leaderboardId;
            // Passed through unchecked, so the caller keeps the page at 1 or above.
            req.Page = page;
            SendAuth(ServerApiUrl.Instance.ServerLeaderboardUrl + ServerApiUrl.Instance.LeaderboardGetLeaderboard, req,
                     gameId, userId, apiKey, sessionId, token);
        }
    }
}
