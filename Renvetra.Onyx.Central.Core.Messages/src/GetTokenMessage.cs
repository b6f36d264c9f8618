/*
 * GameMessage-based request that appends a session id after a pipe; a null SessionId leaves a
 * trailing pipe.
 */
using System;
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Central.Core.Messages
{
    public class GetTokenMessage: GameMessage
    {
        public String SessionId { get; set; }
        public override string GetConcatenatedContent()
        {
            return base.GetConcatenatedContent()+"|" + SessionId ;
        }

    }
}
