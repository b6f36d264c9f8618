/*
 * Creates an account from email and password, and shares the login response type, so OnComplete
 * handles it as for LoginRequest.
 */
namespace Renvetra.Onyx.Central.Core.Requests.Central.Login
{
    using Renvetra.Onyx.Login.Core.Messages;
    using Renvetra.Onyx.Login.Core.Responses;
    using Renvetra.Onyx.Unity.Utils;

    public class RegisterRequest : OnyxRequest<ServerResponseLoginMessage>
    {
        public void SendRequest(long gameId, string email, string password)
        {
            RegisterMessage req = new RegisterMessage();
            req.GameId = gameId;
            req.Email = email;
            req.Password = password;
            // Goes to the registration path on the central server, unauthenticated like the login
            // calls.
            Send(ServerApiUrl.Instance.ServerUrl + ServerApiUrl.Instance.LoginRegister, req);
        }
    }
}
