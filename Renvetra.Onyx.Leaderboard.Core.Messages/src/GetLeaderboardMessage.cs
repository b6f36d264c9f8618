/*
 * Authenticated paged leaderboard request that appends page, leaderboard number and type to the
 * inherited concatenated content in a fixed order.
 */
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Leaderboard.Core.Messages
{
    public class GetLeaderboardMessage : AuthMessage
    {
        public long Page { get; set; }
        /// <summary>
        /// ID
        /// </summary>
        public int LeaderboardId { get; set; }
        public long LeaderboardType { get; set; }

        public override string GetConcatenatedContent()
        {
            // Page 2, id 4 and type 1 after a base text of B give "B|2|4|1".
            return base.GetConcatenatedContent() + "|" + Page + "|"
                + LeaderboardId + "|" + LeaderboardType;
        }
    }
}
