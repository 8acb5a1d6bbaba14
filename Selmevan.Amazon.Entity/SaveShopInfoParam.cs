/*
 * Carries the values for saving a shop: the same fields as ShopInfo, except for the shop ID and
 * the enable flag.
 */
using System;

namespace Selmevan.Amazon.Entity
{
    public class SaveShopInfoParam
    {
        public string SellerID { get; set; }
        public string ShopName { get; set; }
        public string MWSAuthToken { get; set; }
        public string Marketplace { get; set; }

        public DateTime ExpTime { get; set; }
    }
}
