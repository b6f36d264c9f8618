/*
 * Authenticated message that holds a leaderboard number and appends it after a pipe to the
 * inherited concatenated content.
 */
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Leaderboard.Core.Messages
{
    public class CronMessage : AuthMessage
    {
        /// <summary>
        /// ID
        /// </summary>
        public int LeaderboardId { get; set; }

        public override string GetConcatenatedContent()
        {
            // A base text of B with id 5 yields "B|5".
            return base.GetConcatenatedContent() + "|" + LeaderboardId;
        }
    }
}
