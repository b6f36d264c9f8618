/*
 * A request message for buying a regular item pack. It extends the authenticated message with a
 * pack id and a price index.
 */
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Market.Core.Messages
{
    public class BuyRegularPackMessage : AuthMessage
    {
        public BuyRegularPackMessage()
        {
        }

        public string ItemPackId {
            get;
            set;
        }

        public int PriceIndex {
            get;
            set;
        }

        public override string GetConcatenatedContent()
        {
            // The fields follow the base text in this order: pack id, then price index, each
            // preceded by "|".
            return base.GetConcatenatedContent() + "|" + ItemPackId + "|" + PriceIndex;
        }
    }
}
