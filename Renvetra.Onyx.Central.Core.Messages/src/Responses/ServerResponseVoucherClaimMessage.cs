/*
 * Server response whose public Claimed flag carries the voucher claim outcome, false by default.
 */
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    public class ServerResponseVoucherClaimMessage: ServerResponseMessage
    {
        public bool Claimed;
    }
}
