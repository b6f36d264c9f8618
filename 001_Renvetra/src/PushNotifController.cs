using System;
using System.Collections.Generic;
using Notifications;
using UnityEngine;

/// <summary>
/// Persistent singleton that schedules the device's local notifications. One notification is kept per
/// NotifType: posting a type again replaces the one still waiting.
/// </summary>
public class PushNotifController : MonoBehaviour
{
    public enum NotifType
    {
        Energy,
        H24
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
