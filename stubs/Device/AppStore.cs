// Stands in for the phone's App Store (StoreKit): the products on sale, the payment sheet and the
// purchases kept with the player's account. Nothing is paid: a buy fails and a restore finds
// nothing, unless a test's own call marks an item paid. A restore fails while the phone is offline.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Device
{
    public static class AppStore
    {
        static readonly HashSet<string> products = new HashSet<string>();
        static readonly HashSet<string> paid = new HashSet<string>();

        public static void LoadProducts(string[] ids)
        {
            products.UnionWith(ids);
            Console.WriteLine("AppStore: " + products.Count + " products");
        }

        public static bool Buy(string id)
        {
            bool bought = products.Contains(id) && paid.Contains(id);
            Console.WriteLine("AppStore: buy " + id + (bought ? ": purchased" : ": payment failed"));
            return bought;
        }

        /// <summary>The purchases found, or null when the store cannot be reached.</summary>
        public static List<string> Restore()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Console.WriteLine("AppStore: restore failed: cannot connect");
                return null;
            }
            List<string> restored = new List<string>();
            foreach (string id in paid)
            {
                if (products.Contains(id))
                {
                    restored.Add(id);
                }
            }
            Console.WriteLine("AppStore: restore found " + restored.Count + " purchases");
            return restored;
        }

        public static bool IsPurchased(string id)
        {
            return paid.Contains(id);
        }

        // For tests only: the account has paid for this item, until ClearForTest.
        public static void MarkPaidForTest(string id)
        {
            paid.Add(id);
        }

        public static void ClearForTest()
        {
            paid.Clear();
        }
    }
}
