using Renvetra.Onyx.Core.Messages.Responses;
using System.Collections.Generic;

namespace Renvetra.Onyx.Leaderboard.Core.Messages.Responses
{
    /// <summary>NOTE: message
    /// NOTE: メッセージ
    /// </summary>
    public class ServerResponseLeaderboardMessage : ServerResponseMessage
    {
        /// <summary>NOTE: rank
        /// NOTE: 現在の順位
        /// </summary>
        public long YourRank;

        /// <summary>NOTE: score
        /// NOTE: 現在のスコア
        /// </summary>
        public long YourScore;

        /// <summary>
        /// NOTE: ランキングデータページ
        /// </summary>
        public IEnumerable<LeaderboardData> LeaderboardPageData;

        /// <summary>NOTE: current period id
        /// NOTE: 現在期間ID
        /// </summary>
        public string PeriodId;
    }

    /// <summary>
    /// One row of a ranking page: position, user and score, all as long values.
    /// </summary>
    public class LeaderboardData
    {
        /// <summary>
        /// NOTE: キングの順位
        /// </summary>
        public long No { get; set; }

        /// <summary>
        /// NOTE: ユーザID
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// NOTE: スコア
        /// </summary>
        public long Score { get; set; }
    }
}
