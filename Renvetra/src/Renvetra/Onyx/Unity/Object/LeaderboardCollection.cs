/*
 * Fills Leaderboards locally with two fixed entries and reports true at once; no request is sent.
 * Both entries carry Id "0", which LeaderboardObject parses as the board number for its requests.
 */
using System;
using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Central.Core.Requests.Central.Leaderboard;
using Renvetra.Onyx.Leaderboard.Core.Messages.Responses;
using UnityEngine;

namespace Renvetra.Onyx.Unity.Object
{
	[Serializable]
	public class LeaderboardCollection
	{
		public List<LeaderboardObject>		Leaderboards;

		public LeaderboardCollection()
		{
			Leaderboards = new List<LeaderboardObject>();
		}

		public void LoadData(Action<bool> callback)
		{
			Leaderboards.Clear();

			// Each LeaderboardObject starts with empty Pages; data arrives only when LoadData or
			// LoadPage is called on it.
			LeaderboardObject obj = new LeaderboardObject();
			obj.Id = "0";
			obj.Name = "LeaderboardObject num 1";
			obj.IconUrl = string.Empty;
			Leaderboards.Add(obj);

			obj = new LeaderboardObject();
			obj.Id = "0";
			obj.Name = "LeaderboardObject num 2";
			obj.IconUrl = string.Empty;
			Leaderboards.Add(obj);

			if (callback != null) {
				callback(true);
			}
		}
	}
}
