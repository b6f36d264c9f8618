/*
 * Game message carrying a Google token, which is appended after a single pipe to the base
 * concatenated content.
 */
using Renvetra.Onyx.Core.Messages;
using System;

namespace Renvetra.Onyx.Central.Core.Messages
{
    public class GoogleLoginMessage:GameMessage
    {
        public String GoogleToken { get; set; }
        public override string GetConcatenatedContent()
        {
            return base.GetConcatenatedContent()+"|"+GoogleToken;
        }

    }
}
