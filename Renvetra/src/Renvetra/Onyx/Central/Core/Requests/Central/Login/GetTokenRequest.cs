/*
 * Trades a session id for a token without user credentials, so it uses plain Send to the central
 * server.
 */
namespace Renvetra.Onyx.Central.Core.Requests.Central.Login
{
    using Renvetra.Onyx.Central.Core.Messages;
    using Renvetra.Onyx.Central.Core.Messages.Responses;
    using Renvetra.Onyx.Unity.Utils;

    public class GetTokenRequest : OnyxRequest<ServerResponseGetTokenMessage>
    {
        public void SendRequest(long gameId, string sessionId)
        {
            GetTokenMessage req = new GetTokenMessage();
            // Send does not fill GameId, unlike SendAuth, so it is set here before signing.
            req.GameId = gameId;
            req.SessionId = sessionId;
            Send(ServerApiUrl.Instance.ServerUrl + ServerApiUrl.Instance.LoginGetToken, req);
        }
    }
}
