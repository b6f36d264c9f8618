/*
 * Game message with the same email and password fields and the same base|Email|Password content
 * layout as the login message.
 */
using Renvetra.Onyx.Core.Messages;
using System;

namespace Renvetra.Onyx.Central.Core.Messages
{
    public class RegisterMessage : GameMessage
    {
        public String Email { get; set; }
        public String Password { get; set; }
        public override string GetConcatenatedContent()
        {
            return base.GetConcatenatedContent() + "|" + Email + "|" + Password;
        }
    }
}
