/*
 * Turns game events into analytics event names and parameters. Each public hook builds a
 * colon-separated name for LogEventGA and a lower-case event name, with optional parameter names
 * and values, for LogEventFirebase. Init must run once to subscribe scene changes. Each later
 * scene load then reaches SendSceneChange.
 */
namespace Renvetra.Onyx.Unity {
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using Object;

	public class AnalyticsManager {
		public const string METHOD_EMAIL = "email";
		public const string METHOD_GOOGLE = "google";
		public const string METHOD_FACEBOOK = "facebook";

		/// <summary>
		/// Guards Init so that the sceneLoaded handler is added only once.
		/// </summary>
		private bool _initialized = false;

        public void Init () {
			// Without this early return, each extra Init call would add another handler, and every
			// scene load would then log once per call.
			if (this._initialized) {
				return;
			}

	        // The handler is a lambda that is never removed, so scene logging lasts as long as the
	        // process runs.
	        SceneManager.sceneLoaded += (scene, mode) => {
	            SendSceneChange(scene.name);
	        };

			this._initialized = true;
		}

		internal void GameStarted() {
			LogEventGA("Onyx:Game:Start");
			LogEventFirebase("app_open");
		}

		internal void SendLogin(string method) {
			LogEventGA("Onyx:Auth:Login");
			LogEventFirebase("login");
		}

		internal void SendRegister(string method) {
			LogEventGA("Onyx:Auth:Register");
			// The sign-up method travels as a single Firebase parameter, for example "email" from
			// METHOD_EMAIL.
			LogEventFirebase("sign_up", "sign_up_method", method);
		}
				
		internal void SendCurrencyEarn(string name, long value) {
			LogEventGA($"Onyx:Monetize:Currency:{name}:Earn");
			// The amount becomes part of the event name. For example, value 50 gives
			// "Onyx:Monetize:Currency:50:Earn:Value".
			LogEventGA($"Onyx:Monetize:Currency:{value}:Earn:Value");
			// Parameter names and values are paired by position, so both arrays must stay the same
			// length and order.
			LogEventFirebase("earn_virtual_currency", new string[]{"virtual_currency_name", "virtual_currency_value"}, new object[]{name, value});
		}

		internal void SendCurrencySpend(string name, long value, string item) {
			LogEventGA($"Onyx:Monetize:Currency:{name}:Spend");
			LogEventGA($"Onyx:Monetize:Currency:{value}:Spend:Value");
			// The item name is part of the event name, so each distinct item yields a distinct GA
			// event.
			LogEventGA($"Onyx:Monetize:Currency:{name}:Spend:Item:{item}");
			// The value array is ordered name, item, value to match the parameter names, not the
			// method's argument order.
			LogEventFirebase("spend_virtual_currency", new string[]{"virtual_currency_name", "item_name", "virtual_currency_value"}, new object[]{name, item, value});
		}

		internal void SendAchievementView() {
			LogEventGA("Onyx:Achievement:View");
			LogEventFirebase("view_achievement");
		}

		internal void SendAchievementViewDetail(string achievementId, string achievementName) {
			// The name goes into the GA event, and both id and name go to Firebase.
			LogEventGA($"Onyx:Achievement:View Detail:{achievementName}");
			LogEventFirebase("view_detail_achievement", new string[]{"achievement_id", "achievement_name"}, new object[]{achievementId, achievementName});
		}

		internal void SendAchievementUnlock(string achievementId, string achievementName) {
			LogEventGA($"Onyx:Achievement:Unlocked:{achievementName}");
			LogEventFirebase("unlock_achievement", new string[]{"achievement_id", "achievement_name"}, new object[]{achievementId, achievementName});
		}

		internal void SendQuestView() {
			LogEventGA("Onyx:Quest:View");
			LogEventFirebase("view_quest");
		}

		internal void SendQuestViewDetail(string questId, string questName) {
			LogEventGA($"Onyx:Quest:View Detail:{questName}");
			LogEventFirebase("view_detail_quest", new string[]{"quest_id", "quest_name"}, new object[]{questId, questName});
		}

		internal void SendQuestUnlock(string questId, string questName) {
			LogEventGA($"Onyx:Quest:Unlocked:{questName}");
			LogEventFirebase("unlock_quest", new string[]{"quest_id", "quest_name"}, new object[]{questId, questName});
		}

		internal void SendLeaderboardView(string leaderboardId, string leaderboardName) {
			LogEventGA($"Onyx:Leaderboard:View:{leaderboardName}");
			LogEventFirebase("view_leaderboard", new string[]{"leaderboard_id", "leaderboard_name"}, new object[]{leaderboardId, leaderboardName});
		}

		/// <summary>
		/// This is called for every scene loaded after Init, with the scene's name as the last
		/// segment.
		/// </summary>
		internal void SendSceneChange(string sceneName) {
			LogEventGA($"Onyx:Scene:{sceneName}");
		}

		private void LogEventGA(string eventName) {
		}

		private void LogEventGA(string eventName, float eventValue) {
		}

		private void LogEventFirebase(string eventName) {
		}

		private void LogEventFirebase(string eventName, string eventParam, double paramValue) {
		}

		private void LogEventFirebase(string eventName, string eventParam, int paramValue) {
		}

		private void LogEventFirebase(string eventName, string eventParam, long paramValue) {
		}

		private void LogEventFirebase(string eventName, string eventParam, string paramValue) {
		}

		/// <summary>
		/// eventParams[i] names paramValues[i].
		/// </summary>
		private void LogEventFirebase(string eventName, string[] eventParams, object[] paramValues) {
		}
	}
}
