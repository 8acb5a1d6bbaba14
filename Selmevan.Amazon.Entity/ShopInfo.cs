/*
 * Holds a shop's seller ID, auth token, marketplace and expiry time, plus an IsEnable flag; the
 * empty constructor sets nothing, so every property starts at its type default.
 */
using System;

namespace Selmevan.Amazon.Entity
{
    public class ShopInfo
    {
        public ShopInfo()
        {

        }
        public int ShopID { get; set; }
        public string SellerID { get; set; }
        public string ShopName { get; set; }
        public bool IsEnable { get; set; }
        public string MWSAuthToken { get; set; }
        public string Marketplace { get; set; }

        public DateTime ExpTime { get; set; }

    }
}
