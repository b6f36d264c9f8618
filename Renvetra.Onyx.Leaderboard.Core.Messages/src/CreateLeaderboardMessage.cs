/*
 * Authenticated request that adds one leaderboard number to the inherited concatenated content.
 */
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Leaderboard.Core.Messages
{
    public class CreateLeaderboardMessage : AuthMessage
    {
        /// <summary>NOTE: id
        /// ID
        /// </summary>
        public int LeaderboardId { get; set; }

        public override string GetConcatenatedContent()
        {
            // The base text comes first and the id last, so a base text of B with id 3 gives
            // "B|3".
            return base.GetConcatenatedContent() + "|" + LeaderboardId;
        }
    }
}
