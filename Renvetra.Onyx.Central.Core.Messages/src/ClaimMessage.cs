/*
 * Extends the authenticated message by appending the voucher code after a pipe; a null VoucherCode
 * leaves a trailing pipe.
 */
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Central.Core.Messages
{
    public class ClaimMessage:AuthMessage
    {
        
        public string VoucherCode { get; set; }
        public override string GetConcatenatedContent()
        {
            return base.GetConcatenatedContent()+"|"+VoucherCode;
        }
    }
}
