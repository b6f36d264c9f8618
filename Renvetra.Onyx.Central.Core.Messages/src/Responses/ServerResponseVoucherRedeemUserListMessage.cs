/*
 * Server response carrying voucher redeem user data as one SingleData entry or a MultiData
 * enumerable sequence.
 */
using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    public class ServerResponseVoucherRedeemUserListMessage : ServerResponseMessage
    {
        public VoucherRedeemUserListData SingleData;
        public IEnumerable<VoucherRedeemUserListData> MultiData;
    }
}
