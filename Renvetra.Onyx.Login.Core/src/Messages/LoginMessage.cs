/*
 * Defines the email-and-password login request built on the base game message.
 */
namespace Renvetra.Onyx.Login.Core.Messages {
    using System;
    using Renvetra.Onyx.Core.Messages;

    public class LoginMessage : GameMessage {
        public String Email { get; set; }
        public String Password { get; set; }

        public override String GetConcatenatedContent() {
            // Joins the base content, email and password with pipes in that order; a null value
            // yields an empty field.
            return base.GetConcatenatedContent() + "|" + Email + "|" + Password;
        }
    }
}
