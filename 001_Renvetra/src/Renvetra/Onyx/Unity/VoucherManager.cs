using Renvetra.Onyx.Unity.Object;

namespace Renvetra.Onyx.Unity {
    public class VoucherManager {
        public void ShowClaimUI () {

        }

        /// <summary>
        /// Each call returns a new object, and nothing is kept here.
        /// </summary>
        public VoucherHistory CreateHistory () {
            var instance = new VoucherHistory ();
            return instance;
        }

        public VoucherClaimObject CreateClaim () {
            var instance = new VoucherClaimObject ();
            return instance;
        }
    }
}
