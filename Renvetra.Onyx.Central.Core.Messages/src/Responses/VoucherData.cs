namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    /// <summary>
    /// Rows of the voucher responses.
    /// </summary>
    public class VoucherClaimHistoryData
    {
    }

    public class VoucherListData
    {
    }

    public class VoucherRedeemUserListData
    {
    }
}
