using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Market.Core.Responses.Data
{
    /// <summary>
    /// A data record for currency that a pack grants. It holds the game currency id, the amount,
    /// and a separate bonus amount, both as long.
    /// </summary>
    public class CurrencyGets
    {
        public CurrencyGets()
        {
        }

        public string GameCurrencyId {
            get;
            set;
        }

        public long Value {
            get;
            set;
        }

        public long Bonus {
            get;
            set;
        }
    }
}
