/*
 * A server response after a regular pack is bought. It lists the items and currency amounts
 * received, each as an id with a quantity or value.
 */
using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Market.Core.Responses
{
    public class UserRegularPackBoughtResponse : ServerResponseMessage
    {
        public UserRegularPackBoughtResponse()
        {
        }

        /// <summary>
        /// Both lists default to null because no initializer sets them.
        /// </summary>
        public List<ItemBought> ItemBought {
            get;
            set;
        }

        public List<CurrencyBought> CurrencyBought {
            get;
            set;
        }
    }

    public class CurrencyBought
    {
        public CurrencyBought()
        {
        }

        public string CurrencyId {
            get;
            set;
        }

        public long Value {
            get;
            set;
        }
    }

    public class ItemBought
    {
        public ItemBought()
        {
        }

        public string ItemId {
            get;
            set;
        }

        public int Qty {
            get;
            set;
        }
    }



}
