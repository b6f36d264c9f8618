namespace Renvetra.Onyx.Login.Core.Responses {
    using System;
    using Renvetra.Onyx.Core.Messages.Responses;

    /// <summary>
    /// The profile fields any player may see of another.
    /// </summary>
    public class GetUserProfileResponse : ServerResponseMessage {
        public String FirstName { get; set; }
        public String LastName { get; set; }
        public String Email { get; set; }
    }
}
