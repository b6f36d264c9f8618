using System;
using System.Globalization;

/// <summary>
/// Cooldown of the tavern's reward advert: it is available CoolDown seconds after the last one was
/// shown, which is stored as UTC text under "mr_tavern_ads".
/// </summary>
public class TavernAds
{
    public const float CoolDown = 1800f;

    private DateTime _lastShown;

    public void Init()
    {
        string lastShown = LocalStorageRepository.GetString("mr_tavern_ads", string.Empty);
        _lastShown = string.IsNullOrEmpty(lastShown) ? DateTime.MinValue : Convert.ToDateTime(lastShown, CultureInfo.InvariantCulture);
    }

    public void AdShown()
    {
        _lastShown = DateTime.UtcNow;
        LocalStorageRepository.SetString("mr_tavern_ads", _lastShown.ToString(CultureInfo.InvariantCulture));
    }

    public float GetRemainingTime()
    {
        return (float)(CoolDown - (DateTime.UtcNow - _lastShown).TotalSeconds);
    }

    public bool IsAdsAvailable()
    {
        return GetRemainingTime() <= 0;
    }
}
