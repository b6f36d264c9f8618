/*
 * Defines the Google sign-in request, which carries a Google token after the base game message
 * fields.
 */
namespace Renvetra.Onyx.Login.Core.Messages {
    using System;
    using Renvetra.Onyx.Core.Messages;

    public class GoogleLoginMessage : GameMessage {
        public String GoogleToken { get; set; }

        /// <summary>
        /// Appends the token after a pipe; a null token leaves an empty trailing field.
        /// </summary>
        public override String GetConcatenatedContent() {
            return base.GetConcatenatedContent() + "|" + GoogleToken;
        }
    }
}
