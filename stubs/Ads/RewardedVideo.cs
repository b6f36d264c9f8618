// Stand-in for the ad network's rewarded video behind MyAds: always loaded; Show plays a pretend video that ends
// after Duration seconds of game time and then reports it watched and closed. No ad is fetched or shown.
using System;
using UnityEngine;

namespace Ads
{
	public static class RewardedVideo
	{
		const float Duration = 5f;

		static VideoPlayer s_Player;

		public static bool IsReady()
		{
			return s_Player == null || !s_Player.IsPlaying;
		}

		public static void Show(Action onFinished, Action onClosed)
		{
			if (!IsReady()) return;
			if (s_Player == null)
			{
				GameObject go = new GameObject("[RewardedVideo]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				s_Player = go.AddComponent<VideoPlayer>();
			}
			Debug.Log("[Ads] Rewarded video playing");
			s_Player.Play(Duration, onFinished, onClosed);
		}

		sealed class VideoPlayer : MonoBehaviour
		{
			float m_Left;
			Action m_Finished, m_Closed;

			public bool IsPlaying { get { return m_Closed != null; } }

			public void Play(float duration, Action onFinished, Action onClosed)
			{
				m_Left = duration;
				m_Finished = onFinished;
				m_Closed = onClosed;
			}

			void Update()
			{
				if (m_Closed == null) return;
				m_Left -= Time.unscaledDeltaTime;
				if (m_Left > 0f) return;
				Action finished = m_Finished, closed = m_Closed;
				m_Finished = m_Closed = null;
				Debug.Log("[Ads] Rewarded video finished");
				finished();
				closed();
			}
		}
	}
}
