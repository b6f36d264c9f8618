using Ads;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Persistent singleton over the ad network's rewarded video. OnRewardedFinish tells which offer
/// the watched video was for; OnRewardedClosed follows every video.
/// </summary>
public class MyAds : MonoBehaviour
{
    public enum AdsType
    {
        Tavern,
        Revive,
        Kitchen
    }

    private static MyAds _instance;
    public static MyAds Instance
    {
        get { return _instance; }
    }

    public UnityAction<AdsType> OnRewardedFinish = delegate (AdsType type)
    {
    };

    public UnityAction OnRewardedClosed = delegate
    {
    };

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public bool IsRewardedReady()
    {
        return RewardedVideo.IsReady();
    }

    public void ShowRewarded(AdsType type)
    {
        RewardedVideo.Show(() => OnRewardedFinish(type), () => OnRewardedClosed());
    }
}
