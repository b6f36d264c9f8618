/*
 * A server response holding the user's inventory as a list of item ids, each with an integer
 * quantity.
 */
using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Market.Core.Responses
{
    public class GetUserInventoryResponse : ServerResponseMessage
    {
        public GetUserInventoryResponse()
        {
        }
        /// <summary>
        /// Stays null unless the response fills it, because no initializer creates a list.
        /// </summary>
        public List<UserInventory> UserInventories {
            get;
            set;
        }
    }

    public class UserInventory
    {
        public UserInventory()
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
