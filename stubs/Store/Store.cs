// Stand-in for the app store's billing service behind MyIAP: it starts up, knows each product's price and answers a
// purchase. Nobody can pay here, so every purchase is answered unpaid (cancelled); only a test's own call to
// Store.PayNext() makes the next answer a paid one. Nothing in the game or the host calls PayNext.
using System;
using System.Collections.Generic;

namespace Billing
{
    public static class Store
    {
        // The store's catalogue: product id -> price as the store shows it.
        static readonly Dictionary<string, string> s_Prices = new Dictionary<string, string>
        {
            { "diamond_0", "$0.99" }, { "diamond_1", "$4.99" }, { "diamond_2", "$9.99" }, { "diamond_3", "$19.99" },
            { "offer_level_3", "$0.99" }, { "offer_level_5", "$1.99" }, { "offer_level_7", "$2.99" },
            { "offer_max_0", "$4.99" }, { "offer_max_1", "$4.99" }, { "offer_max_2", "$4.99" },
            { "starter_0", "$1.99" }, { "starter_1", "$2.99" }, { "starter_2", "$2.99" },
            { "sale_0", "$2.99" }, { "sale_1", "$3.99" }, { "sale_2", "$3.99" },
        };

        static bool s_PayNext;

        static bool s_Initialized;

        public static void Initialize(Action<bool> onInitialized)
        {
            s_Initialized = true;
            onInitialized(true);
        }

        /// <summary>The store's price of a product, or null when the store has no such product.</summary>
        public static string GetPrice(string productId)
        {
            string price;
            return s_Initialized && s_Prices.TryGetValue(productId, out price) ? price : null;
        }

        /// <summary>Answers with the product id and whether it was paid.</summary>
        public static void Purchase(string productId, Action<string, bool> onAnswer)
        {
            bool paid = s_PayNext && GetPrice(productId) != null;
            s_PayNext = false;
            onAnswer(productId, paid);
        }

        /// <summary>Tests only: the next purchase is answered paid.</summary>
        public static void PayNext()
        {
            s_PayNext = true;
        }
    }
}
