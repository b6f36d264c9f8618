// Part of the stand-in for the game's servers: the Onyx platform (login, tokens, profiles, achievements,
// leaderboards, market, quests), answering the SDK's messages from in-memory state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OnyxStandIn
{
    public sealed partial class OnyxServer
    {
        private sealed class User
        {
            public long Id;
            public string Email = string.Empty;
            public string Password;
            public string GoogleId = string.Empty;
            public string FbId = string.Empty;
            public string FirstName;
            public string LastName;
            public readonly Dictionary<int, long> Achievements = new Dictionary<int, long>();
        }

        // A login session, or (keyed by its signature) a token handed out by GetToken.
        private sealed class Session
        {
            public string Id;
            public long UserId;
            public DateTime ExpiredDt;
        }

        private sealed class Score
        {
            public long UserId;
            public long Value;
            public DateTime At;
        }

        private sealed class Achievement
        {
            public string Name, Description;
            public long Target;
        }

        private sealed class Pack
        {
            public string Id, Name, Desc;
            public object[] Items, Currency, Prices;
            public bool IsTimeLimited;
            public int QtyLimit;
        }

        private sealed class Quest
        {
            public string Id, Desc, Reward;
            public Dictionary<string, int> Events;
            public bool IsHidden;
        }

        private const int SessionDays = 30;
        private static readonly DateTime Epoch = new DateTime(2018, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        [JsonProperty] private readonly Dictionary<long, User> _users = new Dictionary<long, User>();
        [JsonProperty] private readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();
        [JsonProperty] private readonly Dictionary<string, Session> _tokens = new Dictionary<string, Session>();
        // board id + "/" + period id -> user id -> best score
        [JsonProperty] private readonly Dictionary<string, Dictionary<long, Score>> _scores = new Dictionary<string, Dictionary<long, Score>>();
        // user id + "/" + quest day + "/" + event id -> count
        [JsonProperty] private readonly Dictionary<string, int> _questEvents = new Dictionary<string, int>();
        [JsonProperty] private long _nextUserId = 1001;

        private static readonly Achievement[] Achievements = {
            new Achievement { Name = "First Floor", Description = "Clear your first dungeon floor", Target = 1 },
            new Achievement { Name = "Tower Climber", Description = "Reach floor 10 of the endless tower", Target = 10 },
            new Achievement { Name = "Coin Collector", Description = "Collect 1000 coins in a coin event", Target = 1000 },
            new Achievement { Name = "Head Chef", Description = "Serve 100 customers", Target = 100 },
        };

        private static readonly Pack[] Packs = {
            new Pack { Id = "starter", Name = "Starter Pack", Desc = "Coins and common ingredients for a new restaurant",
                Items = new object[] { new { GameItemId = "ingredient_common", Qty = 10 } },
                Currency = new object[] { new { GameCurrencyId = "coin", Value = 1000L, Bonus = 100L } },
                Prices = new object[] { new { GameCurrencyId = "gem", Cost = 50L, Discount = 0 }, new { GameCurrencyId = "coin", Cost = 5000L, Discount = 10 } },
                QtyLimit = 1 },
            new Pack { Id = "gem_bag", Name = "Bag of Gems", Desc = "A handful of gems",
                Items = new object[0],
                Currency = new object[] { new { GameCurrencyId = "gem", Value = 100L, Bonus = 10L } },
                Prices = new object[] { new { GameCurrencyId = "coin", Cost = 20000L, Discount = 0 } } },
            new Pack { Id = "hunter_weekly", Name = "Hunter Supplies", Desc = "Elixirs and rare ingredients, this period only",
                Items = new object[] { new { GameItemId = "elixir", Qty = 5 }, new { GameItemId = "ingredient_rare", Qty = 3 } },
                Currency = new object[0],
                Prices = new object[] { new { GameCurrencyId = "gem", Cost = 30L, Discount = 20 } },
                IsTimeLimited = true, QtyLimit = 3 },
        };

        private static readonly Quest[] Quests = {
            new Quest { Id = "serve_customers", Desc = "Serve 20 customers", Reward = "coin|500",
                Events = new Dictionary<string, int> { { "serve_customer", 20 } } },
            new Quest { Id = "clear_floors", Desc = "Clear 3 dungeon floors", Reward = "gem|5",
                Events = new Dictionary<string, int> { { "clear_floor", 3 } } },
            new Quest { Id = "cook_and_gather", Desc = "Cook 10 dishes and gather 5 ingredients", Reward = "elixir|2",
                Events = new Dictionary<string, int> { { "cook_dish", 10 }, { "collect_ingredient", 5 } } },
            new Quest { Id = "boss_hunt", Desc = "Defeat a dungeon boss", Reward = "gem|10",
                Events = new Dictionary<string, int> { { "defeat_boss", 1 } }, IsHidden = true },
        };

        private Dictionary<string, Func<JObject, JObject>> OnyxRoutes()
        {
            // Keys are the lower-case part after "/v1/api/".
            return new Dictionary<string, Func<JObject, JObject>> {
                { "login/register", Register },
                { "login/login", Login },
                { "login/googlelogin", GoogleLogin },
                { "login/fblogin", FbLogin },
                { "login/gettoken", GetToken },
                { "login/getselfprofile", GetSelfProfile },
                { "login/getuserprofile", GetUserProfile },
                { "achievement/getachievement", GetAchievement },
                { "achievement/submitprogress", SubmitProgress },
                { "leaderboard/getdata", GetLeaderboardData },
                { "leaderboard/getpage", GetPage },
                { "leaderboard/submitscore", SubmitScore },
                { "regularshop/getregularpack", GetRegularPack },
                { "regularshop/getuserinventory", GetUserInventory },
                { "quest/getnewquest", GetNewQuest },
                { "quest/sendevent", SendEvent },
            };
        }

        // ---- login ----

        private JObject Register(JObject m)
        {
            string email = Str(m, "Email"), password = Str(m, "Password");
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password)) throw new OnyxError(OnyxErrors.BadRequest);
            if (FindUser(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase)) != null) throw new OnyxError(OnyxErrors.EmailTaken);

            User user = NewUser(email.Split('@')[0]);
            user.Email = email;
            user.Password = password;
            // No session yet (the client logs in next); LoginData.ExpiredDt is not nullable, so it is left out.
            return J(new { SingleData = new { UserId = user.Id, Email = user.Email, GoogleId = user.GoogleId } });
        }

        private JObject Login(JObject m)
        {
            string email = Str(m, "Email");
            User user = FindUser(u => !string.IsNullOrEmpty(email) && string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));
            if (user == null) throw new OnyxError(OnyxErrors.UnknownUser);
            if (user.Password != Str(m, "Password")) throw new OnyxError(OnyxErrors.WrongPassword);
            return J(new { SingleData = LoginData(user, NewSession(user)) });
        }

        // The token is taken as the Google account's id.
        private JObject GoogleLogin(JObject m)
        {
            string googleId = Str(m, "GoogleToken");
            if (string.IsNullOrEmpty(googleId)) throw new OnyxError(OnyxErrors.BadRequest);
            User user = FindUser(u => u.GoogleId == googleId);
            if (user == null) {
                user = NewUser(null);
                user.GoogleId = googleId;
            }
            return J(new { SingleData = LoginData(user, NewSession(user)) });
        }

        // The token is not checked; the answer is flat, not in SingleData.
        private JObject FbLogin(JObject m)
        {
            string fbId = Str(m, "FbId");
            if (string.IsNullOrEmpty(fbId)) throw new OnyxError(OnyxErrors.BadRequest);
            User user = FindUser(u => u.FbId == fbId);
            if (user == null) {
                user = NewUser(null);
                user.FbId = fbId;
            }
            Session session = NewSession(user);
            return J(new { UserId = user.Id, Email = user.Email, FbId = user.FbId, SessionId = session.Id, ExpiredDt = session.ExpiredDt });
        }

        private JObject GetToken(JObject m)
        {
            Session session = LiveSession(Str(m, "SessionId"));
            var token = new Session { Id = Guid.NewGuid().ToString("N"), UserId = session.UserId, ExpiredDt = Now().AddMinutes(Settings.TokenMinutes) };
            _tokens[token.Id] = token;
            return J(new {
                SingleData = new {
                    Data = new {
                        EncryptedDeviceId = Crypto.Md5Hex(session.Id + token.Id),
                        ExpiredDt = token.ExpiredDt,
                        GameId = Long(m, "GameId"),
                        Permission = new JObject(),
                        UserId = token.UserId
                    },
                    Signature = token.Id
                }
            });
        }

        private JObject GetSelfProfile(JObject m)
        {
            User user = Auth(m, true);
            return J(new { FirstName = user.FirstName, LastName = user.LastName, Email = user.Email,
                IsMale = true, AgeRange = string.Empty, Nationality = string.Empty, Location = string.Empty, PhoneNum = string.Empty });
        }

        // UserId names the player looked up; the session and token are the caller's.
        private JObject GetUserProfile(JObject m)
        {
            Auth(m, false);
            User user;
            if (!_users.TryGetValue(Long(m, "UserId"), out user)) throw new OnyxError(OnyxErrors.UnknownUser);
            return J(new { FirstName = user.FirstName, LastName = user.LastName, Email = user.Email });
        }

        // ---- achievements ----

        private JObject GetAchievement(JObject m)
        {
            User user = Auth(m, true);
            return J(new {
                MultiData = Achievements.Select((a, i) => {
                    long progress;
                    user.Achievements.TryGetValue(i, out progress);
                    return new { Id = i, Name = a.Name, Description = a.Description, ImageUrl = Icon("achievement-" + i),
                        Progress = progress, Target = a.Target, Unlocked = progress >= a.Target };
                })
            });
        }

        // Keeps the highest progress sent.
        private JObject SubmitProgress(JObject m)
        {
            User user = Auth(m, true);
            long id = Long(m, "AchievementId"), progress = Long(m, "Progress");
            if (id < 0 || id >= Achievements.Length) throw new OnyxError(OnyxErrors.UnknownAchievement);
            if (progress < 0) throw new OnyxError(OnyxErrors.BadRequest);

            long best;
            user.Achievements.TryGetValue((int)id, out best);
            best = Math.Max(best, progress);
            user.Achievements[(int)id] = best;
            return J(new { Unlocked = best >= Achievements[id].Target });
        }

        // ---- leaderboards ----

        private JObject GetLeaderboardData(JObject m)
        {
            Auth(m, true);
            string board = Board(m, out string name);
            long period = PeriodIndex();
            DateTime end = PeriodStart(period + 1);
            return J(new { LeaderboardName = name, IconUrl = Icon("leaderboard-" + board), PeriodId = period.ToString(), EndDate = end, NextStartDate = end });
        }

        // Page is 1-based; a page past the end has no rows.
        private JObject GetPage(JObject m)
        {
            User user = Auth(m, true);
            string board = Board(m, out string name);
            long page = Long(m, "Page");
            if (page < 1) throw new OnyxError(OnyxErrors.BadRequest);

            string period = PeriodIndex().ToString();
            List<Score> ranked = Ranked(board, period);
            int rank = RankOf(ranked, user.Id);
            long first = (page - 1) * Settings.PageSize;
            return J(new {
                YourRank = rank,
                YourScore = rank > 0 ? ranked[rank - 1].Value : 0,
                LeaderboardPageData = ranked.Skip((int)Math.Min(first, int.MaxValue)).Take(Settings.PageSize)
                    .Select((s, i) => new { No = first + i + 1, UserId = s.UserId, Score = s.Value }),
                PeriodId = period
            });
        }

        // Scores always go to the current period, whatever PeriodId the client sends.
        private JObject SubmitScore(JObject m)
        {
            User user = Auth(m, true);
            string board = Board(m, out string name);
            long score = Long(m, "Score");
            if (score < 0) throw new OnyxError(OnyxErrors.BadRequest);

            string period = PeriodIndex().ToString();
            Score best = RecordScore(board, period, user.Id, score);
            return J(new { PeriodId = period, HighScore = best.Value, Rank = RankOf(Ranked(board, period), user.Id) });
        }

        // ---- market ----

        private JObject GetRegularPack(JObject m)
        {
            Auth(m, true);
            long period = PeriodIndex();
            return J(new {
                ItemPacks = Packs.Select(p => new {
                    Id = p.Id, Name = p.Name, Desc = p.Desc, IconURL = Icon("pack-" + p.Id),
                    ContainedItem = p.Items, ContainedCurrency = p.Currency, CurrencyPaid = p.Prices,
                    IsTimeLimited = p.IsTimeLimited,
                    StartTime = p.IsTimeLimited ? PeriodStart(period) : Epoch,
                    EndTime = p.IsTimeLimited ? PeriodStart(period + 1) : Epoch.AddYears(100),
                    QtyLimit = p.QtyLimit
                })
            });
        }

        // Nothing the game calls puts items in a user's inventory.
        private JObject GetUserInventory(JObject m)
        {
            Auth(m, true);
            return J(new { UserInventories = new object[0] });
        }

        // ---- quests: daily (UTC), progress kept per user, day and event ----

        private JObject GetNewQuest(JObject m)
        {
            User user = Auth(m, true);
            long day = QuestDay();
            return J(new {
                ActiveQuests = Quests.Where(q => !QuestProgress(user.Id, day, q).IsComplete).Select(q => new {
                    QuestId = q.Id, Desc = q.Desc, IconUrl = Icon("quest-" + q.Id),
                    RequiredEvents = q.Events.Select(e => new { EventId = e.Key, EventCount = e.Value }),
                    Reward = q.Reward, IsHidden = q.IsHidden, EndDate = Epoch.AddDays(day + 1)
                })
            });
        }

        // Adds the batch's counts and answers the progress of every quest the batch touched.
        private JObject SendEvent(JObject m)
        {
            User user = Auth(m, true);
            JArray batch = m.GetValue("EventBatch", StringComparison.OrdinalIgnoreCase) as JArray;
            if (batch == null) throw new OnyxError(OnyxErrors.BadRequest);
            var counts = new List<KeyValuePair<string, long>>();
            foreach (JToken e in batch) {
                JObject o = e as JObject;
                string eventId = o == null ? null : Str(o, "EventId");
                long count = o == null ? -1 : Long(o, "EventCountProgress");
                if (string.IsNullOrEmpty(eventId) || count < 0 || count > int.MaxValue) throw new OnyxError(OnyxErrors.BadRequest);
                counts.Add(new KeyValuePair<string, long>(eventId, count));
            }

            long day = QuestDay();
            foreach (var c in counts) {
                string key = user.Id + "/" + day + "/" + c.Key;
                int now;
                _questEvents.TryGetValue(key, out now);
                _questEvents[key] = (int)Math.Min(int.MaxValue, now + c.Value);
            }
            return J(new {
                QuestProgress = Quests.Where(q => counts.Any(c => q.Events.ContainsKey(c.Key))).Select(q => QuestProgress(user.Id, day, q))
            });
        }

        private QuestProgressData QuestProgress(long userId, long day, Quest q)
        {
            var data = new QuestProgressData { QuestId = q.Id, QuestProgress = new List<object>(), IsComplete = true };
            foreach (var e in q.Events) {
                int count;
                _questEvents.TryGetValue(userId + "/" + day + "/" + e.Key, out count);
                data.QuestProgress.Add(new { EventId = e.Key, EventNeed = e.Value, EventProgress = Math.Min(count, e.Value) });
                data.IsComplete &= count >= e.Value;
            }
            data.Reward = data.IsComplete ? q.Reward : null;
            return data;
        }

        private sealed class QuestProgressData
        {
            public string QuestId;
            public List<object> QuestProgress;
            public bool IsComplete;
            public string Reward;
        }

        private static long QuestDay()
        {
            return (long)Math.Floor((DateTime.UtcNow - Epoch).TotalDays);
        }

        // ---- shared ----

        private User NewUser(string nameSource)
        {
            var user = new User { Id = _nextUserId++ };
            // "jane.doe@x" gives "Jane" "Doe"; without an email the name is "Player" and the user id.
            string[] parts = (nameSource ?? string.Empty).Split(new[] { '.', '_', '-', '+' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => char.ToUpperInvariant(p[0]) + p.Substring(1)).ToArray();
            user.FirstName = parts.Length > 0 ? parts[0] : "Player";
            user.LastName = parts.Length > 1 ? string.Join(" ", parts.Skip(1)) : (parts.Length > 0 ? string.Empty : user.Id.ToString());
            _users[user.Id] = user;
            return user;
        }

        private User FindUser(Func<User, bool> match)
        {
            return _users.Values.FirstOrDefault(match);
        }

        private Session NewSession(User user)
        {
            var session = new Session { Id = Guid.NewGuid().ToString("N"), UserId = user.Id, ExpiredDt = Now().AddDays(SessionDays) };
            _sessions[session.Id] = session;
            return session;
        }

        private static object LoginData(User user, Session session)
        {
            return new {
                UserId = user.Id, Email = user.Email, Password = (string)null,
                SessionId = session.Id, ExpiredDt = session.ExpiredDt, GoogleId = user.GoogleId
            };
        }

        private Session LiveSession(string sessionId)
        {
            Session session;
            if (sessionId == null || !_sessions.TryGetValue(sessionId, out session) || session.ExpiredDt <= DateTime.UtcNow) {
                throw new OnyxError(OnyxErrors.BadSession);
            }
            return session;
        }

        /// <summary>
        /// Checks the SessionId is live (and, when ownUser, belongs to UserId) and that Token is one
        /// this server gave that session's user and has not expired. Returns the session's user.
        /// </summary>
        private User Auth(JObject m, bool ownUser)
        {
            Session session = LiveSession(Str(m, "SessionId"));
            if (ownUser && session.UserId != Long(m, "UserId")) throw new OnyxError(OnyxErrors.BadSession);

            // The token text must be strict JSON, which Json.NET alone does not check (it reads a trailing comma).
            JObject token;
            try {
                string text = Str(m, "Token") ?? string.Empty;
                using (XmlDictionaryReader strict = JsonReaderWriterFactory.CreateJsonReader(Encoding.UTF8.GetBytes(text), XmlDictionaryReaderQuotas.Max)) {
                    while (strict.Read()) { }
                }
                token = JObject.Parse(text);
            }
            catch (Exception e) when (e is JsonException || e is XmlException) {
                throw new OnyxError(OnyxErrors.InvalidToken);
            }
            string signature = Str(token, "Signature");
            Session issued;
            if (signature == null || !_tokens.TryGetValue(signature, out issued) || issued.UserId != session.UserId || issued.ExpiredDt <= DateTime.UtcNow) {
                throw new OnyxError(OnyxErrors.InvalidToken);
            }
            return _users[session.UserId];
        }

        private string Board(JObject m, out string name)
        {
            string board = Long(m, "LeaderboardId").ToString();
            if (board == Settings.TowerBoard) name = "Endless Tower";
            else if (board == Settings.CoinBoard) name = "Coin Event";
            else if (board == "0") name = "Leaderboard";
            else throw new OnyxError(OnyxErrors.UnknownLeaderboard);
            return board;
        }

        private long PeriodIndex()
        {
            return (long)Math.Floor((DateTime.UtcNow - Epoch).TotalSeconds / Settings.PeriodSeconds);
        }

        private DateTime PeriodStart(long period)
        {
            return Epoch.AddSeconds((double)period * Settings.PeriodSeconds);
        }

        private static DateTime Now()
        {
            DateTime now = DateTime.UtcNow;
            return now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
        }

        // Keeps the user's best score on the board in that period.
        private Score RecordScore(string board, string period, long userId, long value)
        {
            Dictionary<long, Score> scores;
            if (!_scores.TryGetValue(board + "/" + period, out scores)) {
                _scores[board + "/" + period] = scores = new Dictionary<long, Score>();
            }
            Score score;
            if (!scores.TryGetValue(userId, out score)) {
                scores[userId] = score = new Score { UserId = userId, Value = -1 };
            }
            if (value > score.Value) {
                score.Value = value;
                score.At = DateTime.UtcNow;
            }
            return score;
        }

        // Highest first; on a tie, whoever reached the score first.
        private List<Score> Ranked(string board, string period)
        {
            Dictionary<long, Score> scores;
            if (!_scores.TryGetValue(board + "/" + period, out scores)) return new List<Score>();
            return scores.Values.OrderByDescending(s => s.Value).ThenBy(s => s.At).ThenBy(s => s.UserId).ToList();
        }

        // 1-based rank, 0 when the user has no score.
        private static int RankOf(List<Score> ranked, long userId)
        {
            return ranked.FindIndex(s => s.UserId == userId) + 1;
        }
    }
}
