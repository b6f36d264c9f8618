/*
 * Holds one achievement's display data and a progress value. LoadData builds Name and Description
 * from Id (Id "achievement-2" gives "Ach-achievement-2"), sets a fixed image URL and a Progress of
 * 50, and reports true at once without a request; SendProgress only invokes its callback with
 * true.
 */
using System;

using Renvetra.Onyx.Unity;

namespace Renvetra.Onyx.Unity.Object
{
	[Serializable]
	public class AchievementObject
	{
		public string Id;
		public string Name;
		public string Description;
		public string ImageUrl;
		public long   Progress;

		public AchievementObject()
		{
		}

		public void LoadData(Action<bool> callback)
		{
			Name = string.Format("Ach-{0}", Id);
			Description = string.Format("DescAch-{0}", Id);
			ImageUrl = "https://raw.githubusercontent.com/example-user/achievement/master/achievement.png";
			Progress = 50L;

			if (callback != null) {
				callback(true);
			}
		}

		public void SendProgress(float progress, Action<bool> callback)
		{
			if(callback != null) {
				callback(true);
			}
		}
	}
}
