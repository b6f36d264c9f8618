using Renvetra.Onyx.Unity.Object;

namespace Renvetra.Onyx.Unity {
    public class LeaderboardManager {
        /// <summary>
        /// Each call returns a new board for the given numeric id; nothing is kept here.
        /// </summary>
        public LeaderboardObject CreateLeaderboard (string id) {
            var instance = new LeaderboardObject ();
            instance.Id = id;
            return instance;
        }
    }
}
