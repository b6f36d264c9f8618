/*
 * Creates new voucher history and claim objects on request; ShowClaimUI has an empty body.
 */
using Renvetra.Onyx.Unity.Object;

namespace Renvetra.Onyx.Unity {
    public class VoucherManager {
        public void ShowClaimUI () {

        }

        public VoucherHistory CreateHistory () {
            return new VoucherHistory ();
        }

        public VoucherClaimObject CreateClaim () {
            return new VoucherClaimObject ();
        }
    }
}
