/*
 * Response that holds a leaderboard's name, icon address, period identifier, end date and next
 * start date; System is imported for DateTime.
 */
using Renvetra.Onyx.Core.Messages.Responses;
using System;

namespace Renvetra.Onyx.Leaderboard.Core.Messages.Responses
{
    public class ServerResponseGetLeaderboardData : ServerResponseMessage
    {
        public string LeaderboardName;

        public string IconUrl;

        public string PeriodId;

        public DateTime EndDate;

        /// <summary>NOTE: next date
        /// </summary>
        public DateTime NextStartDate;
    }
}
