/*
 * Response fields for a rank, a score and a period identifier, with no behaviour added.
 */
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Leaderboard.Core.Messages.Responses
{
    public class ServerResponseGetHiScore : ServerResponseMessage
    {
        public long YourRank;

        public long YourScore;

        /// <summary>NOTE: period id
        /// </summary>
        public string PeriodId;
    }
}
