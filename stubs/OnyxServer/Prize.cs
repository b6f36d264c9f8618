// Part of the stand-in for the game's servers: the leaderboard-prize endpoints LBPrizeConn.cs calls
// (dc_prize_list.php, dc_post_score.php, dc_get_prize.php). Scores are shared with the Onyx leaderboards.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace OnyxStandIn
{
    public sealed partial class OnyxServer
    {
        private sealed class PrizeRow
        {
            public int MinRank;
            public int MaxRank;
            public string PrizeType;
            public int Amount;
        }

        private static readonly PrizeRow[] PrizeTable = {
            new PrizeRow { MinRank = 1, MaxRank = 1, PrizeType = "gem", Amount = 100 },
            new PrizeRow { MinRank = 2, MaxRank = 3, PrizeType = "gem", Amount = 50 },
            new PrizeRow { MinRank = 4, MaxRank = 10, PrizeType = "gem", Amount = 20 },
            new PrizeRow { MinRank = 11, MaxRank = 50, PrizeType = "coin", Amount = 5000 },
            new PrizeRow { MinRank = 51, MaxRank = 100, PrizeType = "coin", Amount = 1000 },
        };

        // user id + "/" + board + "/" + period of every prize given
        [JsonProperty] private readonly HashSet<string> _prizesGiven = new HashSet<string>();

        private Reply PrizeList()
        {
            return JsonReply(new { error_code = 0, PrizeList = PrizeTable }, "error_code 0");
        }

        // Form leaderboardId, userId, periodId (must be the current period), score; keeps the best score.
        private Reply PostScore(Dictionary<string, string> form)
        {
            string board = Field(form, "leaderboardId"), period = Field(form, "periodId");
            long userId, score;
            if (board.Length == 0 || !long.TryParse(Field(form, "userId"), out userId) || !long.TryParse(Field(form, "score"), out score) || score < 0) {
                return PrizeError(1);                                        // ERROR_DATA_EMPTY
            }
            if (!_users.ContainsKey(userId)) return PrizeError(4);           // ERROR_ID_NOT_FOUND
            if (period != PeriodIndex().ToString()) return PrizeError(1);

            Score best = RecordScore(board, period, userId, score);
            return JsonReply(new { error_code = 0, HighScore = best.Value, Rank = RankOf(Ranked(board, period), userId), PeriodId = period }, "error_code 0");
        }

        // Form user_id, type ("tower"/"coin"), session_id: the prize for the user's rank in the board's last
        // ended period, once per user, board and period.
        private Reply GetPrize(Dictionary<string, string> form)
        {
            string sessionId = Field(form, "session_id"), type = Field(form, "type");
            if (sessionId.Length == 0) return PrizeError(6);                 // ERROR_SESSION_NULL
            long userId;
            User user;
            if (!long.TryParse(Field(form, "user_id"), out userId) || !_users.TryGetValue(userId, out user)) return PrizeError(4);
            Session session;
            if (!_sessions.TryGetValue(sessionId, out session) || session.ExpiredDt <= DateTime.UtcNow) return PrizeError(8);   // SESSION_EXPIRED
            if (session.UserId != userId) return PrizeError(7);             // ERROR_FETCH_SESSION
            string board = type == "tower" ? Settings.TowerBoard : type == "coin" ? Settings.CoinBoard : null;
            if (board == null) return PrizeError(1);

            long current = PeriodIndex();
            string ended = (current - 1).ToString();
            List<Score> ranked = Ranked(board, ended);
            int rank = RankOf(ranked, userId);
            bool playing = RankOf(Ranked(board, current.ToString()), userId) > 0;
            if (rank == 0) return PrizeError(playing ? 5 : 4);              // EVENT_NOT_ENDED / ERROR_ID_NOT_FOUND

            PrizeRow prize = PrizeTable.FirstOrDefault(p => rank >= p.MinRank && rank <= p.MaxRank);
            if (prize == null || !_prizesGiven.Add(userId + "/" + board + "/" + ended)) return PrizeError(1);   // nothing (left) to give

            return JsonReply(new {
                Period = ended,
                TotalGem = prize.PrizeType == "gem" ? prize.Amount : 0,
                TotalCoin = prize.PrizeType == "coin" ? prize.Amount : 0,
                LastRank = rank,
                IsPlaying = playing ? 1 : 0,
                LastWin = JsonConvert.SerializeObject(new { RewardType = prize.PrizeType, Amount = prize.Amount }),
                UserName = (user.FirstName + " " + user.LastName).Trim(),
                LastScore = ranked[rank - 1].Value,
                error_code = 0
            }, "error_code 0");
        }

        private static Reply PrizeError(int code)
        {
            return JsonReply(new { error_code = code }, "error_code " + code);
        }
    }
}
