/*
 * Runs a tavern rewarded-ad offer whose gift rotates between coins, a golden gift and diamonds.
 * Start hooks the ad service events, then CheckAds either waits out the TavernAds cooldown in
 * Update or polls until a rewarded ad is ready and shows the clickable visual. Clicking opens a
 * confirmation for the current gift, ClickAds plays the ad, and its finish or close events come
 * back through ResetAds, with GetReward granting the gift. While no offer is pending, Update
 * rotates the gift every AdsRefreshTime seconds; that timer and a UTC timestamp are saved on pause
 * and destroy, so time away counts too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Audio;
using System.Globalization;

public class TavernAdsController : MonoBehaviour
{
    public TavernObject AdsVisual;
    public TavernAds TavernAds;
    public AudioClip AdsClip;

    /// <summary>
    /// Lets OnDestroy tell whether Start subscribed the ad events before unsubscribing them.
    /// </summary>
    private bool _isEventAssigned = false;
    /// <summary>
    /// True while the TavernAds cooldown runs. Update then counts down _remainingTime instead of
    /// advancing the gift rotation.
    /// </summary>
    private bool _isWaiting = false;
    /// <summary>
    /// Set while a confirmation is open, which freezes the rotation so the gift shown cannot change
    /// before the ad pays out. Only GetReward clears it; ResetAds leaves it as is.
    /// </summary>
    private bool _isAdsShownToggle = false;

    private float _remainingTime;
    private float _adsChance;
    private float _refreshTimer;

    public float CoinChance = 0.5f;
    public float GoldenChance = 0.35f;
    public float DiamondChance = 0.15f;

    public int DiamondQuantity = 3;
    public int CoinQuantity = 500;

    /// <summary>
    /// Seconds of Update time before the gift rotates, so 180 means three minutes.
    /// </summary>
    public float AdsRefreshTime = 180f;

    /// <summary>
    /// Gift index: 0 is coins, 1 is golden, 2 is diamonds. -1 is the value before Start loads the
    /// stored index.
    /// </summary>
    private int _reward_id = -1;

    public bool isAdsShownToggle
    {
        // Whatever value is assigned, the setter flips the current flag, so assigning true twice
        // returns it to where it was.
        set => _isAdsShownToggle = !_isAdsShownToggle;
    }

    // Start is called before the first frame update
    void Start()
    {
        AdsVisual.OnObjectClicked += ShowConfirmation;
        AdsVisual.gameObject.SetActive(false);

        TavernAds = new TavernAds();
        TavernAds.Init();

        MyAds.Instance.OnRewardedFinish += GetReward;
        MyAds.Instance.OnRewardedClosed += ResetAds;

        _isEventAssigned = true;

        // Restores the gift chosen in an earlier session, so a restart does not change the offer.
        _reward_id = LocalStorageRepository.GetInt("mr_reward_index", 0);

        CheckAds();
        // Runs after CheckAds, so _isWaiting already reflects the cooldown when the refresh timer
        // is rebuilt.
        InitRefreshTime();
    }

    private void OnDestroy()
    {
        // Both the unsubscription and the saving of the timer depend on the ad service still
        // existing.
        if (MyAds.Instance != null)
        {
            if (_isEventAssigned)
            {
                MyAds.Instance.OnRewardedFinish -= GetReward;
                MyAds.Instance.OnRewardedClosed -= ResetAds;
            }

            LocalStorageRepository.SetFloat("mr_refresh_ads", _refreshTimer);
            LocalStorageRepository.SetString("mr_last_ads_timer", DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));
        }
    }

    private void Update()
    {
        if (_isWaiting)
        {
            _remainingTime -= Time.deltaTime;
            if (_remainingTime <= 0)
            {
                // If the ad is still not available, CheckAds reloads _remainingTime and keeps
                // waiting.
                CheckAds();
            }
        }
        else
        {
            if (!_isAdsShownToggle)
            {
                _refreshTimer += Time.deltaTime;
                if (_refreshTimer >= AdsRefreshTime)
                {
                    // Cycles 0→1→2→0 and persists the index, so the offer survives a restart.
                    _reward_id = (_reward_id + 1) % 3;
                    LocalStorageRepository.SetInt("mr_reward_index", _reward_id);
                    _refreshTimer = 0;
                    Debug.Log($"Ads Reward Refreshed...");
                }
            }
        }
    }

    private void InitRefreshTime()
    {
        // The 2010 default gives a huge elapsed time on first run, so the gift rotates at once if
        // no cooldown is running.
        var lastAds = LocalStorageRepository.GetString("mr_last_ads_timer", new DateTime(2010, 1, 1).ToString(CultureInfo.InvariantCulture));
        var lastAdsTimer = Convert.ToDateTime((string)lastAds, CultureInfo.InvariantCulture);
        var tsLastAds = (DateTime.UtcNow - lastAdsTimer).TotalSeconds;
        float lastRefreshAds = LocalStorageRepository.GetFloat("mr_refresh_ads", 0f);

        var remainingAdsTime = TavernAds.GetRemainingTime();
        if (remainingAdsTime <= 0)
        {
            // Saved progress plus time away. For example, a saved 100 s plus 50 s away gives 150 <
            // 180, so the timer resumes at 150 and rotates 30 s later.
            if (tsLastAds + lastRefreshAds >= AdsRefreshTime)
            {
                _reward_id = (_reward_id + 1) % 3;
                LocalStorageRepository.SetInt("mr_reward_index", _reward_id);
                _refreshTimer = 0;
                Debug.Log($"Time out.Ads has been refreshed...");
            }
            else
            {
                _refreshTimer = (float)tsLastAds + lastRefreshAds;
            }
        }
        else
        {
            // The refresh timer is left untouched while the cooldown runs, since Update does not
            // advance it then.
            Debug.Log($"There's still some time for ads to ready.");
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            LocalStorageRepository.SetFloat("mr_refresh_ads", _refreshTimer);
            LocalStorageRepository.SetString("mr_last_ads_timer", DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));
            Debug.Log($"Game is paused...");
        }
        else
        {
            Debug.Log($"Game continued");
            // The cooldown went on while away, so what is left of it is read again.
            if (_isWaiting)
            {
                _remainingTime = TavernAds.GetRemainingTime();
            }
            // Skipped while a confirmation is open, so the gift being offered is not rotated by
            // time spent away.
            if (!_isAdsShownToggle)
            {
                InitRefreshTime();
            }
        }
    }

    void CheckAds()
    {
        if (TavernAds.IsAdsAvailable())
        {
            Debug.Log($"Count Down finish");
            _isWaiting = false;
            // The visual appears only when the ad service also has a rewarded ad loaded, checked
            // every 2 s.
            StartCoroutine(ShowAds());
        }
        else
        {
            AdsVisual.gameObject.SetActive(false);
            _remainingTime = TavernAds.GetRemainingTime();
            _isWaiting = true;
            Debug.Log($"Check Ads not available, waiting: {_remainingTime}");
        }
    }

    IEnumerator ShowAds()
    {
        while (!MyAds.Instance.IsRewardedReady())
        {
            Debug.Log($"Ads not available, wait 2s");
            yield return new WaitForSeconds(2);
        }

        AdsVisual.gameObject.SetActive(true);
    }

    private void ShowConfirmation()
    {
        SoundManager.Instance.PlaySFX(AdsClip);

        int adsTutorial = LocalStorageRepository.GetInt("mr_ads_tutorial", 0);

        if (adsTutorial != 1)
        {
            TavernUIController.Instance.TutorialController.LoadAdsTutorial();
        }

        // Falls back to the stored index if Start has not set one yet. Values outside 0–2 match no
        // case, so only the confirm panel is shown.
        if (_reward_id == -1)
        {
            _reward_id = LocalStorageRepository.GetInt("mr_reward_index", 0);
        }

        switch (_reward_id)
        {
            case 0:
                // Coin gift scales with level, for example 500 × level 4 = 2000.
                TavernUIController.Instance.AdsGiftViewer.SetConfirmCoin(CoinQuantity *
                                                                         PlayerDataController.Instance.PlayerData
                                                                             .Level);
                TavernUIController.Instance.AdsGiftViewer.ViewConfirmCoinGift();
                break;
            case 1:
                TavernUIController.Instance.AdsGiftViewer.ViewConfirmGoldenGift();
                break;
            case 2:
                TavernUIController.Instance.AdsGiftViewer.SetConfirmDiamond(DiamondQuantity);
                TavernUIController.Instance.AdsGiftViewer.ViewConfirmDiamondGift();
                break;
        }

        _isAdsShownToggle = true;

        TavernUIController.Instance.DisplayAdsConfirm();
    }

    public void ClickAds()
    {
        TavernUIController.Instance.DisplayAdsConfirm();

        AdsVisual.gameObject.SetActive(false);

        // The result arrives through the OnRewardedFinish and OnRewardedClosed handlers hooked in
        // Start.
        MyAds.Instance.ShowRewarded(MyAds.AdsType.Tavern);
    }

    private void ResetAds()
    {
        // Reports the view to TavernAds before CheckAds asks it whether the next ad is available.
        TavernAds.AdShown();
        CheckAds();
        TavernUIController.Instance.NoEnergyViewer.CheckAds();
    }

    private void GetReward(MyAds.AdsType type)
    {
        // The ad service serves other placements too, so rewards of other types are ignored here.
        if (type != MyAds.AdsType.Tavern)
            return;

        // Restarts the cooldown before granting, so the gift uses the index chosen before the
        // re-roll below.
        ResetAds();

        if (_reward_id == -1)
        {
            _reward_id = LocalStorageRepository.GetInt("mr_reward_index", 0);
        }

        switch (_reward_id)
        {
            case 0:
                PlayerDataController.Instance.PlayerData
                    .AddMoney(CoinQuantity * PlayerDataController.Instance.PlayerData.Level);
                TavernUIController.Instance.AdsGiftViewer.SetCoinQty(CoinQuantity *
                                                                     PlayerDataController.Instance.PlayerData.Level);
                TavernUIController.Instance.AdsGiftViewer.ViewCoinGift();
                TavernUIController.Instance.DisplayAdsGift();
                break;
            case 1:
                TavernUIController.Instance.AdsGiftViewer.ViewGoldenGift();
                TavernUIController.Instance.DisplayAdsGift();
                FairyController.Instance.ForceGold();
                break;
            case 2:
                PlayerDataController.Instance.PlayerData.AddPremiumMoney(DiamondQuantity);
                TavernUIController.Instance.AdsGiftViewer.SetDiamondQty(DiamondQuantity);
                TavernUIController.Instance.AdsGiftViewer.ViewDiamondGift();
                TavernUIController.Instance.DisplayAdsGift();
                break;
        }

        _refreshTimer = 0;

        _isAdsShownToggle = false;

        // Range(0, 100) yields 0–99, and %3 gives 0–2. The +1 shift then moves it on, for example
        // 47 → 2 → 0, which is coins.
        _reward_id = UnityEngine.Random.Range(0, 100) % 3;
        _reward_id = (_reward_id + 1) % 3;
        LocalStorageRepository.SetInt("mr_reward_index", _reward_id);
        MyAnalytics.Instance.SendWantedAds(DateTime.UtcNow.ToShortDateString());
    }
}
