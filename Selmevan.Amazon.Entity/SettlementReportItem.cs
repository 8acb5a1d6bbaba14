/*
 * Describes one settlement report document for a shop. marketplaceIds is a single string rather
 * than a list, and the property names are lowercase, unlike the other entities.
 */
namespace Selmevan.Amazon.Entity
{
    public class SettlementReportItem
    {
        public int shopId { get; set; }

        public string reportId { get; set; }

        public string reportDocumentId { get; set; }

        public string region { get; set; }

        public string url { get; set; }

        public string shopName { get; set; }

        public string sellerID { get; set; }

        public string marketplaceIds { get; set; }

    }
}
