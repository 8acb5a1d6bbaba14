/*
 * Links one shop to one marketplace by their integer IDs.
 */
namespace Selmevan.Amazon.Entity
{
    public class ShopMarketplace
    {
        public int RId { get; set; }

        public int MarketplaceId { get; set; }

        public int ShopId { get; set; }
    }
}
