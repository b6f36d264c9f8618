/*
 * Authenticated message carrying voucher generation parameters, all of which are appended to the
 * base content.
 */
using Renvetra.Onyx.Core.Messages;
using System;

namespace Renvetra.Onyx.Central.Core.Messages
{
    public class GenerateVoucherCodeMessage:AuthMessage
    {
        public String Code{ get; set; }
        public long RedeemLimit{ get; set; }
        public String Data{ get; set; }
        public DateTime StartDt{ get; set; }
        public DateTime ExpiredDt { get; set; }
        public int NumberGenerate { get; set; }

        public override string GetConcatenatedContent()
        {
            // The field order is fixed as Code, RedeemLimit, Data, StartDt, ExpiredDt,
            // NumberGenerate. Dates use current-culture ToString, and null strings add nothing
            // between their pipes.
            return base.GetConcatenatedContent()+"|"+Code+"|"+RedeemLimit+"|"+Data+"|"+StartDt+"|"+ExpiredDt+"|"+NumberGenerate;
        }
        
    }
}
