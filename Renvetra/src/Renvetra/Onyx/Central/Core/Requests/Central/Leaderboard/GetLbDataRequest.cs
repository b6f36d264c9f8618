/*
 * Asks the leaderboard server for one board's data on behalf of a signed-in user; the answer
 * reaches OnComplete as a ServerResponseGetLeaderboardData.
 */
namespace Renvetra.Onyx.Central.Core.Requests.Central.Leaderboard
{
    using Renvetra.Onyx.Leaderboard.Core.Messages;
    using Renvetra.Onyx.Leaderboard.Core.Messages.Responses;
    using Renvetra.Onyx.Unity.Utils;

    public class GetLbDataRequest : OnyxRequest<ServerResponseGetLeaderboardData>
    {
        public void SendRequest(long gameId, long userId, int leaderboardId, string apiKey, string sessionId, string token)
        {
            GetLeaderboardDataMessage req = new GetLeaderboardDataMessage();
            req.LeaderboardId = leaderboardId;
            // The leaderboard server base plus this call's path; SendAuth fills the user fields
            // and signs before posting.
            SendAuth(ServerApiUrl.Instance.ServerLeaderboardUrl + ServerApiUrl.Instance.LeaderboardGetLeaderboardData, req,
                     gameId, userId, apiKey, sessionId, token);
        }
    }
}
