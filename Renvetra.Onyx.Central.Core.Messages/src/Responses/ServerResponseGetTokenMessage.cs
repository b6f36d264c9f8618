/*
 * Server response holding only a single TokenMessage in its public SingleData field.
 */
using Renvetra.Onyx.Core.Messages;
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    public class ServerResponseGetTokenMessage : ServerResponseMessage
    {
        public TokenMessage SingleData;
    }
}
