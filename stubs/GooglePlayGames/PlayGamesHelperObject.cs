// Stand-in for the Google Play Games plugin's PlayGamesHelperObject: the plugin's helper object, made once and
// kept across scenes. Nothing else of the plugin is called.
using UnityEngine;

namespace GooglePlayGames.OurUtils
{
	public class PlayGamesHelperObject : MonoBehaviour
	{
		private static PlayGamesHelperObject instance;

		public static void CreateObject()
		{
			if (instance != null)
			{
				return;
			}
			GameObject obj = new GameObject("PlayGamesHelperObject");
			instance = obj.AddComponent<PlayGamesHelperObject>();
			DontDestroyOnLoad(obj);
		}
	}
}
