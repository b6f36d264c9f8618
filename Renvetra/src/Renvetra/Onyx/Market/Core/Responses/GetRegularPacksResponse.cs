/*
 * A server response listing the regular item packs on sale. Each ItemPack carries display text, an
 * icon URL, the items and currency it grants, and the currency prices a buyer can pay with. It
 * also holds a time-limit flag with start and end times and a quantity limit.
 */
using System;
using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Market.Core.Responses.Data;

namespace Renvetra.Onyx.Market.Core.Responses
{
    public class GetRegularPacksResponse : ServerResponseMessage
    {
        public GetRegularPacksResponse()
        {
        }
        /// <summary>
        /// Defaults to null because no initializer sets a list, so a response that carries no packs
        /// may leave it null.
        /// </summary>
        public List<ItemPack> ItemPacks {
            get;
            set;
        }
    }

    public class ItemPack
    {
        public ItemPack()
        {
        }

        public string Name {
            get;
            set;
        }

        public string Desc {
            get;
            set;
        }

        public string IconURL {
            get;
            set;
        }

        public List<ContainedItems> ContainedItem {
            get;
            set;
        }

        public List<CurrencyGets> ContainedCurrency {
            get;
            set;
        }

        public List<CurrencyPaids> CurrencyPaid {
            get;
            set;
        }

        /// <summary>
        /// StartTime and EndTime sit beside this flag, but this class does not check them against
        /// it.
        /// </summary>
        public bool IsTimeLimited {
            get;
            set;
        }

        public DateTime StartTime {
            get;
            set;
        }

        public DateTime EndTime {
            get;
            set;
        }

        public int QtyLimit {
            get;
            set;
        }
    }
}
