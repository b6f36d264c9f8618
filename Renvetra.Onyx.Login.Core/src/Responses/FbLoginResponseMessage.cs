namespace Renvetra.Onyx.Login.Core.Responses {
    using System;
    using Renvetra.Onyx.Core.Messages.Responses;

    /// <summary>
    /// Unlike the other logins, the user's fields come at top level.
    /// </summary>
    public class FbLoginResponseMessage : ServerResponseMessage {
        public long UserId { get; set; }
        public String Email { get; set; }
        public String FbId { get; set; }
        public String SessionId { get; set; }
    }
}
