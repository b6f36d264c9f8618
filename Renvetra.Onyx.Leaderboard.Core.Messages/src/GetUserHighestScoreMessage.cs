/*
 * Authenticated request for a user's best score that extends the inherited concatenated content
 * with the type and then the number.
 */
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Leaderboard.Core.Messages
{
    public class GetUserHighestScoreMessage : AuthMessage
    {
        public long LeaderboardType { get; set; }
        /// <summary>
        /// ID
        /// </summary>
        public int LeaderboardId { get; set; }

        public override string GetConcatenatedContent()
        {
            // Type comes before id here, so type 1 and id 4 give "B|1|4".
            return base.GetConcatenatedContent() + "|" + LeaderboardType + "|" + LeaderboardId;
        }
    }
}
