/*
 * Game message carrying email and password. Its concatenated content appends both, each after a
 * pipe, as base|Email|Password, with null values adding empty text.
 */
using System;
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Central.Core.Messages
{
    public class LoginMessage: GameMessage
    {
        public String Email { get; set; }
        public String Password { get; set; }

        public override string GetConcatenatedContent()
        {
            return base.GetConcatenatedContent()+ "|"+Email+"|"+Password ;
        }
    }
}
