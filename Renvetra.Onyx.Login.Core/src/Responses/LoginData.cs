/*
 * Holds a login result (user id, email, session id and Google id), all settable with no checks.
 */
namespace Renvetra.Onyx.Login.Core.Responses {
    using System;

    /// <summary>
    /// One user's login record.
    /// </summary>
    public class LoginData {
        public long UserId { get; set; }
        public String Email { get; set; }
        public String SessionId { get; set; }
        public String GoogleId { get; set; }
    }
}
