/*
 * A data record for one game item and its integer quantity inside a pack, as listed by
 * ItemPack.ContainedItem.
 */
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Market.Core.Responses.Data
{
    public class ContainedItems
    {
        public ContainedItems()
        {
        }

        public string GameItemId {
            get;
            set;
        }

        public int Qty {
            get;
            set;
        }
    }
}
