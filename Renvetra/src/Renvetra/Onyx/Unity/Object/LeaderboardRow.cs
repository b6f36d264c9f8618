/*
 * One leaderboard entry: its position number, its score, and a profile holding the player's id.
 */
using System;

using Renvetra.Onyx.Unity;

namespace Renvetra.Onyx.Unity.Object
{
	[Serializable]
	public class LeaderboardRow
	{
		public long				Number;
		public long				Score;
		public PlayerProfile	Profile;	// Player profile of this row

		public LeaderboardRow()
		{
		}
	}
}
