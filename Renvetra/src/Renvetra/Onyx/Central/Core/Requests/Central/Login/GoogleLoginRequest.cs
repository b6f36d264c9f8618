/*
 * Logs in with a Google token before any session exists, so it is sent unauthenticated to the
 * central server.
 */
namespace Renvetra.Onyx.Central.Core.Requests.Central.Login
{
    using Renvetra.Onyx.Login.Core.Messages;
    using Renvetra.Onyx.Login.Core.Responses;
    using Renvetra.Onyx.Unity.Utils;

    public class GoogleLoginRequest : OnyxRequest<ServerResponseLoginMessage>
    {
        public void SendRequest(long gameId, string googleToken)
        {
            GoogleLoginMessage req = new GoogleLoginMessage();
            // Set here because Send signs whatever the message holds at that moment.
            req.GameId = gameId;
            req.GoogleToken = googleToken;
            Send(ServerApiUrl.Instance.ServerUrl + ServerApiUrl.Instance.LoginGoogleLogin, req);
        }
    }
}
