/*
 * Voucher claim and history objects that work entirely in memory. SendClaim stores the given code,
 * sets Data to "200" and reports true. VoucherHistory.LoadData fills two fixed records, one
 * claimed today and one two days earlier, then reports true. Neither contacts a server.
 */
using UnityEngine;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Unity;
using Renvetra.Onyx.Core;
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Unity.Object
{
    [System.Serializable]
    public class VoucherClaimObject 
    {
        public string Code;
        public string Data;

        public VoucherClaimObject()
        {
        }

        public void SendClaim(string code, System.Action<bool> callback)
        {
            Code = code;
            Data = "200";

            // A null callback is allowed; the fields are still set before the check.
            if(callback != null)
                callback(true);
        }
    }

    [System.Serializable]
    public class VoucherHistory
    {
        public VoucherRecord[] Records;

        public void LoadData(System.Action<bool> callback)
        {
            Records = new VoucherRecord[2];
            Records[0] = new VoucherRecord();
            Records[0].Code = "kode-voucher";
            Records[0].Data = "100";
            Records[0].ClaimedDt = System.DateTime.Today;

            Records[1] = new VoucherRecord();
            Records[1].Code = "kode-lain";
            Records[1].Data = "200";
            // Subtracting two days from today's midnight gives the second record's claim time.
            Records[1].ClaimedDt = System.DateTime.Today - System.TimeSpan.FromDays(2);

            if(callback != null)
                callback(true);
        }
    }

    [System.Serializable]
    public class VoucherRecord
    {
        public string Code;
        public string Data;
        public System.DateTime ClaimedDt;
    }
}
