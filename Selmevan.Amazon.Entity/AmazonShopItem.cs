/*
 * Flat record of one shop's id, name, seller id, region, url, marketplace id and refresh token,
 * with lowercase property names and no logic.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity
{
    public class AmazonShopItem
    {
        public int shopId { get; set; }
        public string region { get; set; }
        public string url { get; set; }
        public string shopName { get; set; }
        public string sellerID { get; set; }
        public string marketplaceId { get; set; }
        public string refreshToken { get; set; }
    }
}
