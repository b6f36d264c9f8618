/*
 * Authenticated update request for one leaderboard that adds its type and number to the inherited
 * concatenated content.
 */
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Leaderboard.Core.Messages
{
    public class UpdateLeaderboardMessage : AuthMessage
    {
        /// <summary>
        /// ID
        /// </summary>
        public int LeaderboardId { get; set; }
        public int LeaderboardType { get; set; }

        public override string GetConcatenatedContent()
        {
            // Type is written before id, so type 1 and id 4 give "B|1|4".
            return base.GetConcatenatedContent() + "|" + LeaderboardType + "|" + LeaderboardId;
        }
    }
}
