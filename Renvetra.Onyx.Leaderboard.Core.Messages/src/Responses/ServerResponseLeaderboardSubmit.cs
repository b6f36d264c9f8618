using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Leaderboard.Core.Messages.Responses
{
    /// <summary>NOTE: message
    /// NOTE: メッセージ
    /// </summary>
    public class ServerResponseLeaderboardSubmit : ServerResponseMessage
    {
        /// <summary>NOTE: period id
        /// NOTE: 期間ID
        /// </summary>
        public string PeriodId { get; set; }

        /// <summary>NOTE: hi score
        /// NOTE: ハイスコア
        /// </summary>
        public long HighScore { get; set; }

        /// <summary>NOTE: rank
        /// NOTE: 順位（0は０位、-1は権利なし）
        /// </summary>
        public long Rank { get; set; }
    }
}
