/*
 * Server response listing vouchers as either one SingleData entry or a MultiData sequence of
 * entries.
 */
using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    public class ServerResponseVoucherListMessage : ServerResponseMessage
    {
        public VoucherListData SingleData;
        public IEnumerable<VoucherListData> MultiData;
    }
}
