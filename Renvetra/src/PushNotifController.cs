using System;
using System.Collections.Generic;
using Notifications;
using Renvetra.Localize;
using UnityEngine;

/// <summary>
/// Persistent singleton that schedules the device's local notifications. One notification is kept per
/// NotifType: posting a type again replaces the one still waiting. Back in the foreground, it takes back
/// what it scheduled on leaving.
/// </summary>
public class PushNotifController : MonoBehaviour
{
    public enum NotifType
    {
        Energy,
        H24,
        Cooking
    }

    private static PushNotifController _instance;
    public static PushNotifController Instance
    {
        get { return _instance; }
    }

    private Dictionary<NotifType, int> _scheduled = new Dictionary<NotifType, int>();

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

    void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
            PostGameNotifs();
        else
            CancelGameNotifs();
    }

    void CancelGameNotifs()
    {
        foreach (int id in _scheduled.Values)
            LocalNotifications.Cancel(id);
        _scheduled.Clear();
    }

    void OnApplicationQuit()
    {
        PostGameNotifs();
    }

    void PostGameNotifs()
    {
        if (!PlayerDataController.Instance.IsLoaded)
            return;

        float energyTime = PlayerDataController.Instance.PlayerEnergy.GetTotalTime();
        if (energyTime >= 0)
            PostNotif(NotifType.Energy, TimeSpan.FromSeconds(energyTime), Localize.Get(LocalizeKey.NOTIF_ENERGY_TITLE), Localize.Get(LocalizeKey.NOTIF_ENERGY_BODY));

        // The kitchen's stoves as last saved, so the stored cooking time is the one left now.
        Kitchen kitchen = new Kitchen();
        kitchen.Init();
        kitchen.CheckRemainingCooking();
        if (LocalStorageRepository.GetInt("mr_is_cooking") == 1)
            PostNotif(NotifType.Cooking, TimeSpan.FromSeconds(LocalStorageRepository.GetInt("mr_cooking_longest")), Localize.Get(LocalizeKey.NOTIF_COOKING_TITLE), Localize.Get(LocalizeKey.NOTIF_COOKING_BODY));

        PostNotif(NotifType.H24, TimeSpan.FromHours(24), Localize.Get(LocalizeKey.NOTIF_H24_TITLE), Localize.Get(LocalizeKey.NOTIF_H24_BODY));
    }

    public void PostNotif(NotifType type, TimeSpan delay, string title, string body)
    {
        int id;
        if (_scheduled.TryGetValue(type, out id))
        {
            LocalNotifications.Cancel(id);
        }
        _scheduled[type] = LocalNotifications.Schedule(delay, title, body);
    }

    /// <summary>
    /// Shows a notification right away, without replacing a scheduled one.
    /// </summary>
    public void TestPostNotif()
    {
        LocalNotifications.Schedule(TimeSpan.Zero, "Test", "Test notification");
    }
}
