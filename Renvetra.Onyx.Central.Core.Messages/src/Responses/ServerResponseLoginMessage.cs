/*
 * Server response with login data as a single item or a sequence, plus the LoginData record that
 * each entry uses.
 */
using System;
using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    public class ServerResponseLoginMessage: ServerResponseMessage
    {
        public LoginData SingleData;
        public IEnumerable<LoginData> MultiData;
    }
    /// <summary>
    /// Plain settable record of user id, email, password, session id, expiry time and Google id;
    /// nothing here fills or checks it.
    /// </summary>
    public class LoginData
    {

        public long UserId { get; set; }
        public String Email { get; set; }
        public String Password { get; set; }
        public String SessionId { get; set; }
        public DateTime ExpiredDt{ get; set; }
        public string GoogleId { get; set; }
    }
}
