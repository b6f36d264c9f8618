using UnityEngine;
using Renvetra.Onyx.Core;
using Renvetra.Onyx.Core.Messages;
using Renvetra.Onyx.Unity.Object;
using Renvetra.Onyx.Core.Requests;

namespace Renvetra.Onyx.Unity
{
    /// <summary>
    /// This class is the "Single Entry Point" of Onyx SDK for Unity.
    ///     All functionality of Onyx SDK should can be accessed from this class directly or via references from this class. 
    /// </summary>
    [System.Serializable]
    public class OnyxManager
    {
        #region Singleton
        /// <summary>
        /// Created lazily by Instance; there is no reset, so one manager lives for the whole
        /// process.
        /// </summary>
        private static OnyxManager _instance = null;
        #endregion Singleton

        #region Module
        
        /// <summary>
        /// Consist User Profile, Current User, Personal Info or Auth Logic
        /// </summary>
        public readonly UserManager User;

        /// <summary>
        /// Consist Leaderboard and its logix
        /// </summary>
        public readonly LeaderboardManager Leaderboard;

        /// <summary>
        /// Consist Achievement related and its logic
        /// </summary>
        public readonly AchievementManager Achievement;

        /// <summary>
        /// Consist Voucher related and its logic
        /// </summary>
        public readonly VoucherManager Voucher;

        /// <summary>
        /// Consist Notification related and its logix
        /// </summary>
        public readonly NotificationManager Notification;

        /// <summary>
        /// Consist Analytics related and its logic
        /// </summary>
        public readonly AnalyticsManager Analytics;

        /// <summary>
        /// Consist Market related and its logix
        /// </summary>
        public readonly MarketManager Market;

        /// <summary>
        /// Consist Quest related and its logic
        /// </summary>
        public readonly QuestManager Quest;

        /// <summary>
        /// Access the manager instance
        /// </summary>
        public static OnyxManager Instance
        {
            get
            {
                // The first access also creates the OnyxCron GameObject, so Instance must first be
                // read on Unity's main thread, where creating GameObjects is allowed.
                if(_instance == null)
                {
                    // Assign the instance before creating the cron object so the manager exists
                    // even if the component setup touches Instance again.
                    _instance = new OnyxManager();

                    var cron = new GameObject("OnyxCron");
                    _instance._cron = cron.AddComponent<OnyxCron>();
                }
                return _instance;
            }
        }

        #endregion Module

        #region Variable
        /// <summary>
        /// Only code in this assembly can assign the session; games read it but cannot overwrite
        /// it.
        /// </summary>
        public string SessionId
        {
            get;
            internal set;
        }

        public string GameId;
        /// <summary>
        /// Token is kept both as a parsed message and as the raw string; requests such as quest
        /// progress pass the raw string.
        /// </summary>
        internal TokenMessage _token;
        internal string _tokenStr;
        internal string _apiKey;
        internal OnyxCron _cron;
        #endregion Variable

        #region Constructor
        /// <summary>
        /// Private so the only way to get a manager is through Instance; every module is built once
        /// here and exposed read-only.
        /// </summary>
        private OnyxManager()
        {
            User = new UserManager();
            Leaderboard = new LeaderboardManager();
            Achievement = new AchievementManager();
            Voucher = new VoucherManager();
            Notification = new NotificationManager();
            Analytics = new AnalyticsManager();
            Market = new MarketManager();
            Quest = new QuestManager();
        }
        #endregion Constructor

        #region Function
        /// <summary>
        /// Inits this instance. Call once per OnyxConfig. For multiple GameId should call this function multiple time too.
        /// </summary>
        /// <param name="gameId">Game identifier unique for each games. The GameId was given from Central Platform.</param>
        /// <param name="apiKey">Api key. Api Key is used as salt for secure communication between Unity and Onyx Server</param>
        public void Init(string gameId, string apiKey)
        {
            // GameId is stored as a string but later parsed with long.Parse, so it must be a
            // decimal integer or quest requests throw FormatException.
            GameId = gameId;
            _apiKey = apiKey;

            // Config is loaded before User.Init so the user module can read it during its own
            // setup.
            Assets.Scripts.Renvetra.Onyx.Util.OnyxConfig.InitConfig();
            User.Init();
        }
        #endregion Function
    }
}
