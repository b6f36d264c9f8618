/*
 * Holds the base server addresses for each service and the API paths under them as public,
 * writable string fields, shared through a single instance created on first use.
 */
namespace Renvetra.Onyx.Unity.Utils {
    public class ServerApiUrl {
        /// <summary>
        /// One base address per service; the paths below are separate fields and hold no host.
        /// </summary>
        public string ServerUrl = "https://api.example/central";
        public string ServerLeaderboardUrl = "https://api.example/leaderboard";
        public string ServerAchievementUrl = "https://api.example/achievement";
        public string ServerVoucherUrl = "https://api.example/voucher";
        public string ServerMarketUrl = "https://api.example/market";

        /// <summary>
        /// Every path starts with a slash and a version segment.
        /// </summary>
        public string LeaderboardSubmitScore = "/v1/api/leaderboard/SubmitScore";
        public string LeaderboardGetUserHighestScore = "/v1/api/leaderboard/GetUserHighestScore";
        public string LeaderboardGetLeaderboard = "/v1/api/leaderboard/GetPage";
        public string LeaderboardGetLeaderboardData = "/v1/api/leaderboard/GetData";

        public string LoginRegister = "/v1/api/login/Register";
        public string LoginLogin = "/v1/api/login/Login";
        public string LoginGoogleLogin = "/v1/api/login/GoogleLogin";
        public string LoginCheckSession = "/v1/api/login/CheckSession";
        public string LoginGetToken = "/v1/api/login/GetToken";

        public string AchievementSubmitProgress = "/v1/api/achievement/SubmitProgress";
        public string AchievementGetAchievement = "/v1/api/achievement/GetAchievement";

        public string QuestGetNewQuest = "/v1/api/quest/GetNewQuest";
        public string QuestSendEvent = "/v1/api/quest/SendEvent";

        public string VoucherClaim = "/v1/api/voucher/Claim";
        public string VoucherGetVoucherClaimedHistory = "/v1/api/voucher/GetVoucherClaimHistory";

        private static ServerApiUrl _instance;

        /// <summary>
        /// Created lazily on first access; because the fields are public, changes made through
        /// Instance are seen by every later caller.
        /// </summary>
        public static ServerApiUrl Instance {
            get {
                if (_instance == null) {
                    _instance = new ServerApiUrl ();
                }

                return _instance;
            }
        }
    }
}
