/*
 * Checks two SDK rules outside sign-in: a request to a stopped server comes back as
 * CONNECTION_ISSUE and not as a success, and LocalStorageRepository stores strings in PlayerPrefs
 * in unreadable form yet reads them back unchanged.
 */
using Renvetra.Onyx.Core.Messages;
using UnityEngine;
using Xunit;

public class OnyxRulesTest
{
    [Fact]
    public void AnUnreachableServerIsAConnectionIssueThatIsNotASuccess()
    {
        using (var s = new OnyxTestSession()) {
            s.SignUp("ida@example.com");
            // The server is stopped after sign-in, so the leaderboard request has nothing to
            // answer it.
            s.Server.Dispose();
            var board = s.Onyx.Leaderboard.CreateLeaderboard("0");
            var response = OnyxTestSession.Call(board.LoadData);
            Assert.Equal(ResponseCode.CONNECTION_ISSUE, response.ErrorCode);
            Assert.False(response.IsSuccess);
        }
    }

    [Fact]
    public void LocalStorageStringsAreEncryptedAndReadBack()
    {
        // No server is needed here; Clean only resets the engine and PlayerPrefs.
        BootSession.Clean();
        const string plain = "{\"name\":\"Zoë\",\"coins\":1200}";

        LocalStorageRepository.SetString("save", plain);
        string stored = PlayerPrefs.GetString("save");
        Assert.DoesNotContain("coins", stored);
        Assert.Equal(plain, (string)LocalStorageRepository.GetString("save"));

        // A fresh IV each time, so the same text is stored differently.
        LocalStorageRepository.SetString("save", plain);
        Assert.NotEqual(stored, PlayerPrefs.GetString("save"));
    }
}
