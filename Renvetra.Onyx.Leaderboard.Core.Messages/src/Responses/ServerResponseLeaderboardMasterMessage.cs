/*
 * Response that carries leaderboard settings either as one SingleData record or as a MultiData
 * sequence of the same LeaderboardMasterData shape.
 */
using Renvetra.Onyx.Core.Messages.Responses;
using System.Collections.Generic;

namespace Renvetra.Onyx.Leaderboard.Core.Messages.Responses
{
    public class ServerResponseLeaderboardMasterMessage : ServerResponseMessage
    {
        public LeaderboardMasterData SingleData;

        public IEnumerable<LeaderboardMasterData> MultiData;
    }

    /// <summary>
    /// Settings record in which status, the Is-prefixed values and the LimitMin and LimitMax pair
    /// are all plain ints rather than bools.
    /// </summary>
    public class LeaderboardMasterData
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string IconUrl { get; set; }

        public int Status { get; set; }

        public int IsActive { get; set; }

        public int IsLocked { get; set; }

        public int IsAscending { get; set; }

        public int LimitMin { get; set; }

        public int LimitMax { get; set; }
    }
}
