/*
 * Server response carrying a voucher code string in its lowercase public code field.
 */
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    public class ServerResponseVoucherCodeMessage : ServerResponseMessage
    {
        public string code;
    }
}
