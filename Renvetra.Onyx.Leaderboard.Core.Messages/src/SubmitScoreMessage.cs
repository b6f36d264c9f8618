/*
 * Authenticated score submission that names a leaderboard, a score and a period and appends all
 * three to the inherited concatenated content.
 */
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Leaderboard.Core.Messages
{
    public class SubmitScoreMessage : AuthMessage
    {
        /// <summary>NOTE: id
        /// ID
        /// </summary>
        public int LeaderboardId { get; set; }
        /// <summary>NOTE: point
        /// </summary>
        public long Score { get; set; }
        /// <summary>NOTE: period
        /// </summary>
        public string PeriodId { get; set; }

        public override string GetConcatenatedContent()
        {
            // A null PeriodId concatenates as empty, so id 2 and score 90 give "B|2|90|".
            return base.GetConcatenatedContent() + "|" + LeaderboardId + "|" + Score + "|" + PeriodId;
        }
    }
}
