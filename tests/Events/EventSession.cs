using System;
using UnityEngine;
using UnityEngine.UI;
using OnyxStandIn;
using Xunit;

// The host's game on a clean engine and PlayerPrefs folder, against the stand-in server on a free port:
// booted past the start, then driven as the host's commands drive it.
sealed class EventSession : IDisposable
{
    readonly BootSession _boot;

    public EventSession(OnyxServerSettings settings = null)
    {
        _boot = new BootSession(settings);
        _boot.Start();
        Assert.Equal("Comic", _boot.Scene);
    }

    public static PlayerDataController Player { get { return PlayerDataController.Instance; } }

    public static bool Run(Func<bool> done, float seconds = 10f)
    {
        return Engine.RunUntil(done, seconds);
    }

    public void Restart()
    {
        _boot.Start();
    }

    public void SignIn()
    {
        bool done = false;
        FBController.Instance.OnFBLoggedIn += () => done = true;
        FBController.Instance.LoginFB();
        Assert.True(Run(() => done), "sign-in");
    }

    /// <summary>
    /// Moves to the event page and waits until it shows (or its error does).
    /// </summary>
    public EventPageUIController OpenEventPage()
    {
        SceneController.Instance.MoveToEventPage();
        Assert.True(Run(() => EventPageUIController.Instance != null && (EventPageUIController.Instance.EventPage.activeSelf || EventPageUIController.Instance.ErrorPanel.activeSelf)), "event page");
        Engine.Run(0.5f);
        return EventPageUIController.Instance;
    }

    public static void Tap(GameObject panel, string button)
    {
        panel.transform.Find(button).GetComponent<Button>().OnPointerClick(null);
        Engine.Run(0.2f);
    }

    public void Dispose()
    {
        _boot.Dispose();
    }
}
