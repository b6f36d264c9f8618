using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using OnyxStandIn;
using Renvetra.Onyx.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The host's game on a clean engine and PlayerPrefs folder, against the stand-in server on a free port:
// booted past the start, then driven as the host's commands drive it.
sealed class EventSession : IDisposable
{
    public readonly OnyxServer Server;

    public EventSession(OnyxServerSettings settings = null)
    {
        Engine.PrefsFolder = Path.Combine(Path.GetTempPath(), "renvetra-events-" + Guid.NewGuid().ToString("N"));
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        settings = settings ?? new OnyxServerSettings();
        settings.Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Server = new OnyxServer(settings);
        Server.Start();
        Host.Settings.ServerUrl = Server.BaseUrl;
        Host.Settings.Apply();

        Engine.Reset();
        typeof(OnyxManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Host.Scenes.Define();
        SceneManager.LoadScene(0);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Comic", 15f), "boot");
    }

    public static PlayerDataController Player { get { return PlayerDataController.Instance; } }

    public static bool Run(Func<bool> done, float seconds = 10f)
    {
        return Engine.RunUntil(done, seconds);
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
        Server.Dispose();
    }
}
