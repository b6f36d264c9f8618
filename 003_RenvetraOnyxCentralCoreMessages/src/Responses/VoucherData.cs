using System;

namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    /// <summary>
    /// Rows of the voucher responses.
    /// </summary>
    public class VoucherClaimHistoryData
    {
        public string Code { get; set; }
        public string Data { get; set; }
        public DateTime ClaimedDt { get; set; }
    }

    public class VoucherListData
    {
        public string Code { get; set; }
        public int RedeemLimit { get; set; }
        public string Data { get; set; }
        public DateTime StartDt { get; set; }
        public DateTime ExpiredDt { get; set; }
    }

    public class VoucherRedeemUserListData
    {
        public long UserId { get; set; }
        public DateTime ClaimedDt { get; set; }
    }
}
