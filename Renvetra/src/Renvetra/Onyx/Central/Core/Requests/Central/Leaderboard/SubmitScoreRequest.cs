/*
 * Posts a score for one leaderboard and period on behalf of a signed-in user; OnComplete gets a
 * ServerResponseLeaderboardSubmit.
 */
namespace Renvetra.Onyx.Central.Core.Requests.Central.Leaderboard
{
    using Renvetra.Onyx.Leaderboard.Core.Messages;
    using Renvetra.Onyx.Leaderboard.Core.Messages.Responses;
    using Renvetra.Onyx.Unity.Utils;

    public class SubmitScoreRequest : OnyxRequest<ServerResponseLeaderboardSubmit>
    {
        public void SendRequest(long gameId, long userId, int leaderboardId, string periodId, string apiKey, long score, string sessionId, string token)
        {
            SubmitScoreMessage req = new SubmitScoreMessage();
            req.LeaderboardId = leaderboardId;
            // The period id goes out exactly as given; nothing here checks it.
            req.PeriodId = periodId;
            req.Score = score;
            SendAuth(ServerApiUrl.Instance.ServerLeaderboardUrl + ServerApiUrl.Instance.LeaderboardSubmitScore, req,
                     gameId, userId, apiKey, sessionId, token);
        }
    }
}
