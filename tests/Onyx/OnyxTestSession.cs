using System;
using OnyxStandIn;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A clean engine and PlayerPrefs folder, the host's scenes and panels, the stand-in server on a free loopback
// port with the SDK's base URLs pointed at it, and a fresh OnyxManager initialised as the game's OnyxController does.
sealed class OnyxTestSession : IDisposable
{
    public const string GameId = "7";
    public readonly OnyxServer Server;

    public OnyxTestSession(OnyxServerSettings settings = null)
    {
        BootSession.Clean();
        Server = BootSession.StartServer(settings ?? new OnyxServerSettings());
        Host.Scenes.Define();
        Restart();
    }

    public OnyxManager Onyx { get { return OnyxManager.Instance; } }

    // A new launch: the engine's objects and the SDK's singleton go, PlayerPrefs stays on disk.
    public void Restart()
    {
        BootSession.Relaunch();
        OnyxManager.Instance.Init(GameId, "TEST_API_KEY");
    }

    // Runs the engine until the SDK's callback has the answer.
    public static T Call<T>(Action<Action<T>> send) where T : class
    {
        T result = null;
        send(r => result = r);
        Assert.True(Engine.RunUntil(() => result != null, 10f), "no answer");
        return result;
    }

    public static ServerResponseMessage Call(Action<Action<ServerResponseMessage>> send)
    {
        return Call<ServerResponseMessage>(send);
    }

    // Registers (and so signs in) a new user.
    public void SignUp(string email, string password = "secret")
    {
        Assert.Equal(0, Call(cb => Onyx.User.RegisterByEmail(email, password, cb)).ErrorCode);
    }

    public static string TextOf(Transform row, string child)
    {
        return row.Find(child).GetComponent<Text>().text;
    }

    public void Dispose()
    {
        Server.Dispose();
    }
}
