using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Market.Core.Responses.Data
{
    /// <summary>
    /// A data record for one way to pay for a pack. It holds the game currency id, the cost as a
    /// long, and an integer discount.
    /// </summary>
    public class CurrencyPaids
    {
        public CurrencyPaids()
        {
        }

        public string GameCurrencyId {
            get;
            set;
        }

        public long Cost {
            get;
            set;
        }

        public int Discount {
            get;
            set;
        }
    }
}
