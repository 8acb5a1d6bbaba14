/*
 * Holds one Amazon marketplace record: country code and name, the string marketplace id, an enable
 * flag, an EndpointId sharing its name with AmazonEndpoint's id, and who last changed it and when.
 */
using System;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 亚马逊站点
    /// </summary>
    public class AmazonMarketplace
    {
        public int Id { get; set; }
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
        public bool IsEnable { get; set; }
        public string MarketplaceId { get; set; }
        public int EndpointId { get; set; }
        public string OperationUser { get; set; }
        public DateTime OperationDate { get; set; }
    }
}
