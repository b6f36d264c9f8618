/*
 * One cached leaderboard page; Rows is never null after construction.
 */
using System;
using System.Collections.Generic;

namespace Renvetra.Onyx.Unity.Object
{
	[Serializable]
	public class LeaderboardPage
	{
		public List<LeaderboardRow>		Rows;

		public LeaderboardPage()
		{
			Rows = new List<LeaderboardRow>();
		}
	}
}
