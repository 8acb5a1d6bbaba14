/*
 * Holds one row of an inventory health report read through CsvHelper, where each Name attribute
 * gives the exact header text a column must carry to fill its property. Every report column is
 * kept as a string, so dates, counts, prices and flags pass through unconverted and an empty or
 * odd cell cannot break parsing. Code that does arithmetic on these values must parse them itself.
 * The shop, create date, server and truncated SKU properties have no Name attribute and sit beside
 * the report columns in the same object.
 */
using System;
using CsvHelper.Configuration.Attributes;

namespace Selmevan.Amazon.Entity
{
    public class FBAInventoryHealthReport
    {
        public int ShopID { get; set; }
        public string ShopName { get; set; }
        /// <summary>
        /// The snapshot date stays a string, so its text is kept exactly as the report writes it
        /// and no culture-specific date parsing happens on read.
        /// </summary>
        [Name("snapshot-date")]
        public string SnapshotDate { get; set; }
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
        [Name("sales-rank")]
        public string SalesRank { get; set; }
        [Name("product-group")]
        public string ProductGroup { get; set; }
        [Name("total-quantity")]
        public string TotalQuantity { get; set; }
        [Name("sellable-quantity")]
        public string SellableQuantity { get; set; }
        [Name("unsellable-quantity")]
        public string UnsellableQuantity { get; set; }
        /// <summary>
        /// The five age buckets split stock by days held, from 0-90 through 365 plus; since they
        /// are strings, nothing here checks that they add up to TotalQuantity.
        /// </summary>
        [Name("inv-age-0-to-90-days")]
        public string InvAge0To90Days { get; set; }
        [Name("inv-age-91-to-180-days")]
        public string InvAge91To180Days { get; set; }
        [Name("inv-age-181-to-270-days")]
        public string InvAge181To270Days { get; set; }
        [Name("inv-age-271-to-365-days")]
        public string InvAge271To365Days { get; set; }
        [Name("inv-age-365-plus-days")]
        public string InvAge365PlusDays { get; set; }
        /// <summary>
        /// Shipped-unit counts cover six windows from 24 hours to 365 days. Each header must match
        /// its text exactly, because the property name plays no part in mapping once Name is set.
        /// </summary>
        [Name("units-shipped-last-24-hrs")]
        public string UnitsShippedLast24Hrs { get; set; }
        [Name("units-shipped-last-7-days")]
        public string UnitsShippedLast7Days { get; set; }
        [Name("units-shipped-last-30-days")]
        public string UnitsShippedLast30Days { get; set; }
        [Name("units-shipped-last-90-days")]
        public string UnitsShippedLast90Days { get; set; }
        [Name("units-shipped-last-180-days")]
        public string UnitsShippedLast180Days { get; set; }
        [Name("units-shipped-last-365-days")]
        public string UnitsShippedLast365Days { get; set; }
        /// <summary>
        /// Weeks-of-cover columns pair with the same 7 to 365 day windows as the shipped counts,
        /// going by their header suffixes.
        /// </summary>
        [Name("weeks-of-cover-t7")]
        public string WeeksOfCoverT7 { get; set; }
        [Name("weeks-of-cover-t30")]
        public string WeeksOfCoverT30 { get; set; }
        [Name("weeks-of-cover-t90")]
        public string WeeksOfCoverT90 { get; set; }
        [Name("weeks-of-cover-t180")]
        public string WeeksOfCoverT180 { get; set; }
        [Name("weeks-of-cover-t365")]
        public string WeeksOfCoverT365 { get; set; }
        [Name("num-afn-new-sellers")]
        public string NumAfnNewSellers { get; set; }
        [Name("num-afn-used-sellers")]
        public string NumAfnUsedSellers { get; set; }
        [Name("currency")]
        public string Currency { get; set; }
        [Name("your-price")]
        public string YourPrice { get; set; }
        [Name("sales-price")]
        public string SalesPrice { get; set; }
        [Name("lowest-afn-new-price")]
        public string LowestAfnNewPrice { get; set; }
        [Name("lowest-afn-used-price")]
        public string LowestAfnUsedPrice { get; set; }
        [Name("lowest-mfn-new-price")]
        public string LowestMfnNewPrice { get; set; }
        [Name("lowest-mfn-used-price")]
        public string LowestMfnUsedPrice { get; set; }
        /// <summary>
        /// The LTSF quantity and projection columns appear as a 12 month pair here and a 6 month
        /// pair at the end of the class. Property order need not follow the file's column order,
        /// because CsvHelper matches by header name.
        /// </summary>
        [Name("qty-to-be-charged-ltsf-12-mo")]
        public string QtyToBeChargedLtsf12Mo { get; set; }
        [Name("qty-in-long-term-storage-program")]
        public string QtyInLongTermStorageProgram { get; set; }
        [Name("qty-with-removals-in-progress")]
        public string QtyWithRemovalsInProgress { get; set; }
        [Name("projected-ltsf-12-mo")]
        public string ProjectedLtsf12Mo { get; set; }
        [Name("per-unit-volume")]
        public string PerUnitVolume { get; set; }
        [Name("is-hazmat")]
        public string IsHazmat { get; set; }
        [Name("in-bound-quantity")]
        public string InBoundQuantity { get; set; }
        [Name("asin-limit")]
        public string AsinLimit { get; set; }
        [Name("inbound-recommend-quantity")]
        public string InboundRecommendQuantity { get; set; }
        [Name("qty-to-be-charged-ltsf-6-mo")]
        public string QtyToBeChargedLtsf6Mo { get; set; }
        [Name("projected-ltsf-6-mo")]
        public string ProjectedLtsf6Mo { get; set; }
        /// <summary>
        /// CreateDate is the only non-string value in the class, and with no Name attribute it is
        /// not one of the report headers listed here.
        /// </summary>
        public DateTime CreateDate { get; set; }
        public string ServerName { get; set; }
        public string TruncateSku { get; set; }
    }
}
