/*
 * Authenticated message naming a voucher by string id, which is appended after a pipe; null yields
 * a trailing pipe.
 */
using Renvetra.Onyx.Core.Messages;
using System;

namespace Renvetra.Onyx.Central.Core.Messages
{
    public class GetVoucherRedeemUserListMessage:AuthMessage
    {
        public String VoucherId { get; set; }
        public override string GetConcatenatedContent()
        {
            return base.GetConcatenatedContent()+"|"+VoucherId;
        }

    }
}
