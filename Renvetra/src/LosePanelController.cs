/*
 * Revive options on the lose panel: a rewarded-ad button offered by chance when an ad is ready,
 * and a button paying 3 premium currency; both revive through BattleController and report to
 * analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LosePanelController : MonoBehaviour {
    public GameObject WatchAdsButton;
    public Button UsePremiumButton;
    public Text PlayerDiamondText;
    public Text CostDiamondText;
    /// <summary>
    /// Probability from 0 to 1 that the ad button is offered; 0.5 offers it on about half of
    /// CheckButtons calls.
    /// </summary>
    public float AdsChance = 0.5f;

    void Start()
    {
        MyAds.Instance.OnRewardedFinish += FinishWatching;

        CostDiamondText.text = "x" + 3;
    }

    void OnDestroy() 
    {
        if(MyAds.Instance != null)
        {
            MyAds.Instance.OnRewardedFinish -= FinishWatching;
        }
    }
    
    public void CheckButtons()
    {
        float rand = Random.Range(0f,1f);
        Debug.Log("Ads Chance: " + rand + " " + AdsChance);
        if(rand <= AdsChance)
        {
            if(MyAds.Instance.IsRewardedReady())
            {
                WatchAdsButton.SetActive(true);
            }
            else
            {
                WatchAdsButton.SetActive(false);
            }
        }
        else
        {
            WatchAdsButton.SetActive(false);
        }

        // The premium button state is refreshed whatever the ad roll gives.
        CheckPremium();
    }

    public void CheckPremium()
    {
        PlayerDiamondText.text = PlayerDataController.Instance.PlayerData.PremiumMoney + string.Empty;
        if(PlayerDataController.Instance.PlayerData.PremiumMoney >= 3)
        {
            UsePremiumButton.interactable = true;
        }
        else
        {
            UsePremiumButton.interactable = false;
        }
    }

    public void ReviveByPremium()
    {
        // The balance is not checked here; the button is interactable only at 3 or more after
        // CheckPremium.
        PlayerDataController.Instance.PlayerData.AddPremiumMoney(-3);

        BattleController.Instance.Revive();

        MyAnalytics.Instance.SendReviveData(BattleController.Instance.DungeonId);
    }
    
    public void ReviveByAds()
    {
        WatchAdsButton.SetActive(false);
        MyAds.Instance.ShowRewarded(MyAds.AdsType.Revive);
    }
    
    private void FinishWatching(MyAds.AdsType type)
    {
        // The rewarded-finish callback fires for every ad type, so only revive rewards act here.
        if(type != MyAds.AdsType.Revive) return;

        BattleController.Instance.Revive();

        MyAnalytics.Instance.SendFreeRevive(BattleController.Instance.DungeonId);
    }
}
