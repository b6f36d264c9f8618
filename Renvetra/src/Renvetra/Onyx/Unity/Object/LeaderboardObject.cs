/*
 * Caches one leaderboard's details, the player's rank and score, and pages of rows fetched from
 * the server. LoadData fills name, icon, period and dates. LoadPage fetches one page into Pages
 * and drops every cached page when the period id in the reply differs from the stored one.
 * SendScore submits a score for the stored PeriodId and records the returned high score and rank.
 * All three parse Id as an Int32, so Id must hold a number before any call.
 */
using System;
using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Central.Core.Requests.Central.Leaderboard;
using Renvetra.Onyx.Leaderboard.Core.Messages.Responses;
using UnityEngine;

namespace Renvetra.Onyx.Unity.Object
{
	[Serializable]
	public class LeaderboardObject
	{
		/// <summary>
		/// Empty after construction, and Int32.Parse throws on it, so callers must set a numeric Id
		/// before any request.
		/// </summary>
		public string				Id;
		public string				Name;
		public string				IconUrl;
		/// <summary>
		/// Null until a LoadData, LoadPage or SendScore reply sets it; SendScore sends whatever
		/// value it holds.
		/// </summary>
		public string				PeriodId;
		public DateTime				ResetDate;
		public DateTime				NextStartDate;
		public long					YourRank;
		public long					YourScore;
		/// <summary>
		/// Index 0 holds server page 1; missing indices are filled with empty pages.
		/// </summary>
		public List<LeaderboardPage>	Pages;

		public LeaderboardObject()
		{
			Id = string.Empty;
			Name = string.Empty;
			IconUrl = string.Empty;
			Pages = new List<LeaderboardPage>();
		}

		public void LoadData(Action<ServerResponseMessage> callback)
		{
			OnyxManager onyx = OnyxManager.Instance;
			GetLbDataRequest request = new GetLbDataRequest();
			request.OnComplete += delegate(ServerResponseGetLeaderboardData response) {
				
				if (response.ErrorCode == ResponseCode.NO_ERROR) {

					Name = response.LeaderboardName;
					IconUrl = response.IconUrl;
					PeriodId = response.PeriodId;
					// ResetDate takes the reply's EndDate.
					ResetDate = response.EndDate;
					NextStartDate = response.NextStartDate;
				}
				else {
					Debug.LogError(string.Format("Failed to get leaderboard data with id {0}: {1}", Id, response.ErrorCode));
				}

				if (callback != null) {
					callback(response);
				}
			};
			
			request.SendRequest(Int64.Parse(onyx.GameId), Int64.Parse(onyx.User.Profile.UserId), Int32.Parse(Id), 
			                    OnyxManager.Instance._apiKey, onyx.SessionId, onyx._tokenStr);
		}

		/// <summary>
		/// page is zero-based here and one-based on the server; a negative page is treated as 0.
		/// </summary>
		public void LoadPage(int page, Action<ServerResponseMessage> callback)
		{
			if (page < 0) {
				page = 0;
			}

			OnyxManager onyx = OnyxManager.Instance;
			GetLeaderboardRequest request = new GetLeaderboardRequest();
			request.OnComplete += delegate(ServerResponseLeaderboardMessage response) {
				
				if (response.ErrorCode == ResponseCode.NO_ERROR) {
					YourRank = response.YourRank;
					YourScore = response.YourScore;
					// Check if period Id is different from the old one, clear the page if different
					string periodId = response.PeriodId;
					// A new period makes every cached page stale, so all are dropped. The first
					// reply always differs from the null initial PeriodId, but Pages is empty at
					// that point.
					if(PeriodId != periodId) {
						Pages.Clear();
					}
					PeriodId = periodId;
					// Grows Pages until index page exists; asking for page 3 with no cached pages
					// adds four empty pages, and only index 3 gets rows.
					while(Pages.Count < (page + 1)) {
						Pages.Add(new LeaderboardPage());
					}
					LeaderboardPage curPage = Pages[page];
					// Old rows of this page are replaced, not merged.
					if(curPage.Rows.Count != 0) {
						curPage.Rows.Clear();
					}
					foreach(Leaderboard.Core.Messages.Responses.LeaderboardData data in response.LeaderboardPageData) {
						LeaderboardRow row = new LeaderboardRow();
						// Only UserId is filled in; the row's names stay empty unless that
						// profile's LoadData is called later.
						row.Profile = new PlayerProfile();
						row.Profile.UserId = data.UserId.ToString();
						row.Number = data.No;
						row.Score = data.Score;
						curPage.Rows.Add(row);
					}
				}
				else {
					Debug.LogError(string.Format("Failed to get leaderboard data with id {0} of on page {1}: {2}", Id, page, response.ErrorCode));
				}

				if (callback != null) {
					callback(response);
				}
			};

			// page + 1 turns the local index into the server's one-based page number.
			request.SendRequest(Int64.Parse(onyx.GameId), Int64.Parse(onyx.User.Profile.UserId), Int32.Parse(Id), page + 1, 
			                    OnyxManager.Instance._apiKey, onyx.SessionId, onyx._tokenStr);
		}

		/// <summary>
		/// Submits score for the current PeriodId and updates YourScore and YourRank from the
		/// reply.
		/// </summary>
		public void SendScore(long score, Action<ServerResponseMessage> callback)
		{
			SubmitScoreRequest request = new SubmitScoreRequest();
			request.OnComplete += delegate(ServerResponseLeaderboardSubmit response) {
				
				if (response.ErrorCode == ResponseCode.NO_ERROR) {
					YourScore = response.HighScore;
					YourRank = response.Rank;
					PeriodId = response.PeriodId;
				}
				else {
					// On failure rank and score are reset to 0 rather than kept, so the UI shows
					// no standing.
					YourScore = 0;
					YourRank = 0;
				}

				if (callback != null) {
					callback(response);
				}
			};
			
			// PeriodId is sent as it stands, so a period loaded earlier pins the score to that
			// period.
			request.SendRequest(Int64.Parse(OnyxManager.Instance.GameId), Int64.Parse(OnyxManager.Instance.User.Profile.UserId), Int32.Parse(Id), 
			                    PeriodId, OnyxManager.Instance._apiKey, score, OnyxManager.Instance.SessionId, OnyxManager.Instance._tokenStr);
		}
	}
}
