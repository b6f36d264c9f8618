/*
 * Authenticated request for one leaderboard's data, adding that leaderboard number to the
 * inherited concatenated content.
 */
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Leaderboard.Core.Messages
{
    public class GetLeaderboardDataMessage : AuthMessage
    {
        /// <summary>
        /// ID
        /// </summary>
        public int LeaderboardId { get; set; }

        public override string GetConcatenatedContent()
        {
            // A base text of B with id 8 gives "B|8".
            return base.GetConcatenatedContent() + "|" + LeaderboardId;
        }
    }
}
