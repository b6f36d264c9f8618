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

    public BootSession(OnyxServerSettings settings = null)
    {
        Clean();
        Server = StartServer(settings ?? new OnyxServerSettings());
        Host.Scenes.Define();
    }

    // A new launch: the engine's objects and the SDK's singleton go, PlayerPrefs stays on disk.
    public static void Relaunch()
    {
        Engine.Reset();
        typeof(OnyxManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    // A new launch on a PlayerPrefs folder of its own.
    public static void Clean()
    {
        Relaunch();
        Engine.PrefsFolder = Path.Combine(Path.GetTempPath(), "renvetra-" + Guid.NewGuid().ToString("N"));
    }

    // The stand-in server on a free loopback port, the game's server settings pointed at it.
    public static OnyxServer StartServer(OnyxServerSettings settings)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        settings.Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var server = new OnyxServer(settings);
        server.Start();
        Host.Settings.ServerUrl = server.BaseUrl;
        Host.Settings.Apply();
        return server;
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
        Relaunch();
        // The engine seeds Random anew at each start; the fights, drops and gifts of a test roll from a fixed seed.
        UnityEngine.Random.InitState(1);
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
