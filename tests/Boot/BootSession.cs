using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Analytics;
using OnyxStandIn;
using Renvetra.Onyx.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

// The game as the host starts it: its scenes and settings, the stand-in server on a free loopback port and a
// PlayerPrefs folder of its own.
sealed class BootSession : IDisposable
{
    public readonly OnyxServer Server;

    public BootSession()
    {
        Engine.PrefsFolder = Path.Combine(Path.GetTempPath(), "renvetra-boot-" + Guid.NewGuid().ToString("N"));
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Server = new OnyxServer(new OnyxServerSettings { Port = port });
        Server.Start();
        Host.Settings.ServerUrl = Server.BaseUrl;
        Host.Settings.Apply();
        Host.Scenes.Define();
    }

    public string Scene { get { return SceneManager.GetActiveScene().name; } }
    public PlayerDataController Player { get { return PlayerDataController.Instance; } }

    // The intro comic counts as seen, so a start goes to the tavern.
    public BootSession SkipComic()
    {
        PlayerPrefs.SetInt("mr_tutorial_first", 1);
        return this;
    }

    // A start of the game: all that the last run left goes but the save; runs until the boot has moved on,
    // or for 10 s when it does not.
    public void Start()
    {
        Engine.Reset();
        typeof(OnyxManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        AnalyticsService.Events.Clear();
        SceneManager.LoadScene("Boot");
        Engine.RunUntil(() => Scene != string.Empty && Scene != "Boot", 10f);
        Engine.Run(0.2f);
    }

    // A line typed into the host.
    public void Type(string line)
    {
        Host.Program.Run(line);
    }

    public void Dispose()
    {
        Server.Dispose();
    }
}
