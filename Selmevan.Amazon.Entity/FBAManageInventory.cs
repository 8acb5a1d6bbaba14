/*
 * Holds one row of the manage inventory report read through CsvHelper, mapped by the header text
 * in each Name attribute. Unlike the other report rows, prices, volume and quantities are typed as
 * nullable decimal and int, so CsvHelper converts them while reading. A cell whose text is not a
 * number of that type fails conversion. InvalidStock, CreateDate, ServerName and TruncateSku have
 * no Name attribute.
 */
using System;
using CsvHelper.Configuration.Attributes;

namespace Selmevan.Amazon.Entity
{
    public class FBAManageInventory
    {
        public int ShopID { get; set; }
        public string ShopName { get; set; }
        [Name("sku")]
        public string Sku { get; set; }
        [Name("fnsku")]
        public string Fnsku { get; set; }
        [Name("asin")]
        public string Asin { get; set; }
        [Name("product-name")]
        public string ProductName { get; set; }
        [Name("condition")]
        public string Condition { get; set; }
        [Name("your-price")]
        public decimal? YourPrice { get; set; }
        /// <summary>
        /// The mfn and afn listing-exists flags are read as text rather than bool, so whatever
        /// token the report uses is kept as is.
        /// </summary>
        [Name("mfn-listing-exists")]
        public string MfnListingExists { get; set; }
        [Name("mfn-fulfillable-quantity")]
        public int? MfnFulfillableQuantity { get; set; }
        [Name("afn-listing-exists")]
        public string AfnListingExists { get; set; }
        [Name("afn-warehouse-quantity")]
        public int? AfnWarehouseQuantity { get; set; }
        [Name("afn-fulfillable-quantity")]
        public int? AfnFulfillableQuantity { get; set; }
        [Name("afn-unsellable-quantity")]
        public int? AfnUnsellableQuantity { get; set; }
        [Name("afn-reserved-quantity")]
        public int? AfnReservedQuantity { get; set; }
        [Name("afn-total-quantity")]
        public int? AfnTotalQuantity { get; set; }
        [Name("per-unit-volume")]
        public decimal? PerUnitVolume { get; set; }
        [Name("afn-inbound-working-quantity")]
        public int? AfnInboundWorkingQuantity { get; set; }
        [Name("afn-inbound-shipped-quantity")]
        public int? AfnInboundShippedQuantity { get; set; }
        [Name("afn-inbound-receiving-quantity")]
        public int? AfnInboundReceivingQuantity { get; set; }
        [Name("afn-researching-quantity")]
        public int? AfnResearchingQuantity { get; set; }
        [Name("afn-reserved-future-supply")]
        public int? AfnReservedFutureSupply { get; set; }
        [Name("afn-future-supply-buyable")]
        public int? AfnFutureSupplyBuyable { get; set; }
        public DateTime CreateDate { get; set; }
        public string ServerName { get; set; }
        public int? InvalidStock { get; set; }

        public string TruncateSku { get; set; }
    }
}
