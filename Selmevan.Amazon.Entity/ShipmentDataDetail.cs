/*
 * Holds one SKU line of a shipment and inherits from BaseEntity. The case, received and shipped
 * quantities are decimals rather than ints, and ReleaseDate is kept as a string.
 */
namespace Selmevan.Amazon.Entity
{
    public class ShipmentDataDetail : BaseEntity
    {
        public int DetailsId { get; set; }
        public decimal QuantityInCase { get; set; }
        public decimal QuantityReceived { get; set; }
        public decimal QuantityShipped { get; set; }
        public string FulfillmentNetworkSKU { get; set; }
        public string SellerSKU { get; set; }
        public string ShipmentId { get; set; }
        public string ReleaseDate { get; set; }
    }
}
