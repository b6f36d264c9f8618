/*
 * Server response returning voucher claim history as one SingleData record or a MultiData sequence
 * of records.
 */
using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    public class ServerResponseVoucherClaimHistoryMessage : ServerResponseMessage
    {
        public VoucherClaimHistoryData SingleData;
        public IEnumerable<VoucherClaimHistoryData> MultiData;
    }
}
