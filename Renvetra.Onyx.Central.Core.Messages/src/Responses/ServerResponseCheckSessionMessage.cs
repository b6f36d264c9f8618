/*
 * Server response carrying session data as one SingleData item or a MultiData sequence of items.
 */
using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    public class ServerResponseCheckSessionMessage: ServerResponseMessage
    {
        public SessionData SingleData;
        public IEnumerable<SessionData> MultiData;
    }
}
