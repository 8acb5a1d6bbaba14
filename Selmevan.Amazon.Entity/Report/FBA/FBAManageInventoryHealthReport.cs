using CsvHelper.Configuration.Attributes;
using System;
using System.Linq;

namespace Selmevan.Amazon.Entity.Report.FBA
{
    /// <summary>
    /// One row of the inventory-health CSV report. CsvHelper binds each column to a property by the
    /// header text in its Name attribute, so a header renamed in the report leaves that property
    /// unfilled or makes the read fail, depending on how the reader is set up. Several headers here
    /// differ from the property name, such as "DEPRECATED healthy-inventory-level" and "Total
    /// Reserved Quantity", and must match the file exactly, including spaces, capitals and question
    /// marks. Quantity and price columns are nullable so that an empty cell can read as null
    /// instead of failing the row. Columns whose contents may not parse as numbers are kept as
    /// strings and have to be converted by whoever reads them.
    /// </summary>
    public class FBAManageInventoryHealthReport
    {
        /// <summary>
        /// ShopID, ShopName, CreateDate and ServerName have no Name attribute and are not columns
        /// of the report. They are meant to be set by the importing code after each row is read. If
        /// the reader config requires every property to map to a header, these need to be ignored
        /// there.
        /// </summary>
        public int ShopID { get; set; }
        /// <summary>
        /// The shop is not named inside the report, so the caller has to stamp these fields.
        /// Without them, rows from different shops stored together cannot be told apart.
        /// </summary>
        public string ShopName { get; set; }

        /// <summary>
        /// snapshot-date
        /// </summary>
        [Name("snapshot-date")]
        public string SnapshotDate { get; set; }

        /// <summary>
        /// sku
        /// </summary>
        [Name("sku")]
        public string Sku { get; set; }

        /// <summary>
        /// fnsku
        /// </summary>
        [Name("fnsku")]
        public string Fnsku { get; set; }

        /// <summary>
        /// asin
        /// </summary>
        [Name("asin")]
        public string Asin { get; set; }

        /// <summary>
        /// product-name
        /// </summary>
        [Name("product-name")]
        public string ProductName { get; set; }

        /// <summary>
        /// condition
        /// </summary>
        [Name("condition")]
        public string Condition { get; set; }

        /// <summary>
        /// available
        /// </summary>
        [Name("available")]
        public int? Available { get; set; }

        /// <summary>
        /// pending-removal-quantity
        /// </summary>
        [Name("pending-removal-quantity")]
        public int? PendingRemovalQuantity { get; set; }

        /// <summary>
        /// inv-age-0-to-90-days
        /// </summary>
        [Name("inv-age-0-to-90-days")]
        public int? InvAge0To90Days { get; set; }

        /// <summary>
        /// inv-age-91-to-180-days
        /// </summary>
        [Name("inv-age-91-to-180-days")]
        public int? InvAge91To180Days { get; set; }

        /// <summary>
        /// inv-age-181-to-270-days
        /// </summary>
        [Name("inv-age-181-to-270-days")]
        public int? InvAge181To270Days { get; set; }

        /// <summary>
        /// inv-age-271-to-365-days
        /// </summary>
        [Name("inv-age-271-to-365-days")]
        public int? InvAge271To365Days { get; set; }

        /// <summary>
        /// inv-age-366-to-455-days
        /// </summary>
        [Name("inv-age-366-to-455-days")]
        public int? InvAge366To455Days { get; set; }

        /// <summary>
        /// inv-age-456-plus-days
        /// </summary>
        [Name("inv-age-456-plus-days")]
        public int? InvAge456PlusDays { get; set; }

        /// <summary>
        /// currency
        /// </summary>
        [Name("currency")]
        public string Currency { get; set; }

        /// <summary>
        /// units-shipped-t7
        /// </summary>
        [Name("units-shipped-t7")]
        public int? UnitsShippedT7 { get; set; }

        /// <summary>
        /// units-shipped-t30
        /// </summary>
        [Name("units-shipped-t30")]
        public int? UnitsShippedT30 { get; set; }

        /// <summary>
        /// units-shipped-t60
        /// </summary>
        [Name("units-shipped-t60")]
        public int? UnitsShippedT60 { get; set; }

        /// <summary>
        /// units-shipped-t90
        /// </summary>
        [Name("units-shipped-t90")]
        public int? UnitsShippedT90 { get; set; }

        /// <summary>
        /// alert
        /// </summary>
        [Name("alert")]
        public string Alert { get; set; }

        /// <summary>
        /// your-price
        /// </summary>
        [Name("your-price")]
        public decimal? YourPrice { get; set; }

        /// <summary>
        /// sales-price
        /// </summary>
        [Name("sales-price")]
        public decimal? SalesPrice { get; set; }

        /// <summary>
        /// lowest-price-new-plus-shipping
        /// </summary>
        [Name("lowest-price-new-plus-shipping")]
        public decimal? LowestPriceNewPlusShipping { get; set; }

        /// <summary>
        /// lowest-price-used
        /// </summary>
        [Name("lowest-price-used")]
        public decimal? LowestPriceUsed { get; set; }

        /// <summary>
        /// recommended-action
        /// </summary>
        [Name("recommended-action")]
        public string RecommendedAction { get; set; }

        /// <summary>
        /// healthy-inventory-level
        /// </summary>
        [Name("DEPRECATED healthy-inventory-level")]
        public int? HealthyInventoryLevel { get; set; }

        /// <summary>
        /// recommended-sales-price
        /// </summary>
        [Name("recommended-sales-price")]
        public decimal? RecommendedSalesPrice { get; set; }

        /// <summary>
        /// recommended-sale-duration-days
        /// </summary>
        [Name("recommended-sale-duration-days")]
        public int? RecommendedSaleDurationDays { get; set; }

        /// <summary>
        /// recommended-removal-quantity
        /// </summary>
        [Name("recommended-removal-quantity")]
        public int? RecommendedRemovalQuantity { get; set; }

        /// <summary>
        /// estimated-cost-savings-of-recommended-actions
        /// </summary>
        [Name("estimated-cost-savings-of-recommended-actions")]
        public decimal? EstimatedCostSavingsOfRecommendedActions { get; set; }

        /// <summary>
        /// sell-through
        /// </summary>
        [Name("sell-through")]
        public decimal? SellThrough { get; set; }

        /// <summary>
        /// item-volume
        /// </summary>
        [Name("item-volume")]
        public string ItemVolume { get; set; }

        /// <summary>
        /// volume-unit-measurement
        /// </summary>
        [Name("volume-unit-measurement")]
        public string VolumeUnitMeasurement { get; set; }

        /// <summary>
        /// storage-type
        /// </summary>
        [Name("storage-type")]
        public string StorageType { get; set; }

        /// <summary>
        /// storage-volume
        /// </summary>
        [Name("storage-volume")]
        public string StorageVolume { get; set; }

        /// <summary>
        /// marketplace
        /// </summary>
        [Name("marketplace")]
        public string Marketplace { get; set; }

        /// <summary>
        /// product-group
        /// </summary>
        [Name("product-group")]
        public string ProductGroup { get; set; }

        /// <summary>
        /// sales-rank
        /// </summary>
        [Name("sales-rank")]
        public string SalesRank { get; set; }

        /// <summary>
        /// days-of-supply
        /// </summary>
        [Name("days-of-supply")]
        public int? DaysOfSupply { get; set; }

        /// <summary>
        /// estimated-excess-quantity
        /// </summary>
        [Name("estimated-excess-quantity")]
        public int? EstimatedExcessQuantity { get; set; }

        /// <summary>
        /// weeks-of-cover-t30
        /// </summary>
        [Name("weeks-of-cover-t30")]
        public int? WeeksOfCoverT30 { get; set; }

        /// <summary>
        /// weeks-of-cover-t90
        /// </summary>
        [Name("weeks-of-cover-t90")]
        public int? WeeksOfCoverT90 { get; set; }

        /// <summary>
        /// featuredoffer-price
        /// </summary>
        [Name("featuredoffer-price")]
        public decimal? FeaturedofferPrice { get; set; }

        /// <summary>
        /// sales-shipped-last-7-days
        /// </summary>
        [Name("sales-shipped-last-7-days")]
        public decimal? SalesShippedLast7Days { get; set; }

        /// <summary>
        /// sales-shipped-last-30-days
        /// </summary>
        [Name("sales-shipped-last-30-days")]
        public decimal? SalesShippedLast30Days { get; set; }

        /// <summary>
        /// sales-shipped-last-60-days
        /// </summary>
        [Name("sales-shipped-last-60-days")]
        public decimal? SalesShippedLast60Days { get; set; }

        /// <summary>
        /// sales-shipped-last-90-days
        /// </summary>
        [Name("sales-shipped-last-90-days")]
        public decimal? SalesShippedLast90Days { get; set; }

        /// <summary>
        /// inv-age-0-to-30-days
        /// </summary>
        [Name("inv-age-0-to-30-days")]
        public int? InvAge0To30Days { get; set; }

        /// <summary>
        /// inv-age-31-to-60-days
        /// </summary>
        [Name("inv-age-31-to-60-days")]
        public int? InvAge31To60Days { get; set; }

        /// <summary>
        /// inv-age-61-to-90-days
        /// </summary>
        [Name("inv-age-61-to-90-days")]
        public int? InvAge61To90Days { get; set; }

        /// <summary>
        /// inv-age-181-to-330-days
        /// </summary>
        [Name("inv-age-181-to-330-days")]
        public int? InvAge181To330Days { get; set; }

        /// <summary>
        /// inv-age-331-to-365-days
        /// </summary>
        [Name("inv-age-331-to-365-days")]
        public int? InvAge331To365Days { get; set; }

        /// <summary>
        /// estimated-storage-cost-next-month
        /// </summary>
        [Name("estimated-storage-cost-next-month")]
        public decimal? EstimatedStorageCostNextMonth { get; set; }

        /// <summary>
        /// inbound-quantity
        /// </summary>
        [Name("inbound-quantity")]
        public int? InboundQuantity { get; set; }

        /// <summary>
        /// inbound-working
        /// </summary>
        [Name("inbound-working")]
        public int? InboundWorking { get; set; }

        /// <summary>
        /// inbound-shipped
        /// </summary>
        [Name("inbound-shipped")]
        public int? InboundShipped { get; set; }

        /// <summary>
        /// inbound-received
        /// </summary>
        [Name("inbound-received")]
        public int? InboundReceived { get; set; }

        /// <summary>
        /// no-sale-last-6-months
        /// </summary>
        [Name("no-sale-last-6-months")]
        public int? NoSaleLast6Months { get; set; }

        /// <summary>
        /// reserved-quantity
        /// </summary>
        [Name("Total Reserved Quantity")]
        public int? ReservedQuantity { get; set; }

        /// <summary>
        /// unfulfillable-quantity
        /// </summary>
        [Name("unfulfillable-quantity")]
        public int? UnfulfillableQuantity { get; set; }

        /// <summary>
        /// quantity-to-be-charged-ais-181-210-days
        /// </summary>
        [Name("quantity-to-be-charged-ais-181-210-days")]
        public string QuantityToBeChargedAis181To210Days { get; set; }

        /// <summary>
        /// estimated-ais-181-210-days
        /// </summary>
        [Name("estimated-ais-181-210-days")]
        public string EstimatedAis181To210Days { get; set; }

        /// <summary>
        /// quantity-to-be-charged-ais-211-240-days
        /// </summary>
        [Name("quantity-to-be-charged-ais-211-240-days")]
        public string QuantityToBeChargedAis211To240Days { get; set; }

        /// <summary>
        /// estimated-ais-211-240-days
        /// </summary>
        [Name("estimated-ais-211-240-days")]
        public string EstimatedAis211To240Days { get; set; }

        /// <summary>
        /// quantity-to-be-charged-ais-241-270-days
        /// </summary>
        [Name("quantity-to-be-charged-ais-241-270-days")]
        public string QuantityToBeChargedAis241To270Days { get; set; }

        /// <summary>
        /// estimated-ais-241-270-days
        /// </summary>
        [Name("estimated-ais-241-270-days")]
        public string EstimatedAis241To270Days { get; set; }

        /// <summary>
        /// quantity-to-be-charged-ais-271-300-days
        /// </summary>
        [Name("quantity-to-be-charged-ais-271-300-days")]
        public string QuantityToBeChargedAis271To300Days { get; set; }

        /// <summary>
        /// estimated-ais-271-300-days
        /// </summary>
        [Name("estimated-ais-271-300-days")]
        public string EstimatedAis271To300Days { get; set; }

        /// <summary>
        /// quantity-to-be-charged-ais-301-330-days
        /// </summary>
        [Name("quantity-to-be-charged-ais-301-330-days")]
        public string QuantityToBeChargedAis301To330Days { get; set; }

        /// <summary>
        /// estimated-ais-301-330-days
        /// </summary>
        [Name("estimated-ais-301-330-days")]
        public string EstimatedAis301To330Days { get; set; }

        /// <summary>
        /// quantity-to-be-charged-ais-331-365-days
        /// </summary>
        [Name("quantity-to-be-charged-ais-331-365-days")]
        public string QuantityToBeChargedAis331To365Days { get; set; }

        /// <summary>
        /// estimated-ais-331-365-days
        /// </summary>
        [Name("estimated-ais-331-365-days")]
        public string EstimatedAis331To365Days { get; set; }

        /// <summary>
        /// quantity-to-be-charged-ais-366-455-days
        /// </summary>
        [Name("quantity-to-be-charged-ais-366-455-days")]
        public string QuantityToBeChargedAis366To455Days { get; set; }

        /// <summary>
        /// estimated-ais-366-455-days
        /// </summary>
        [Name("estimated-ais-366-455-days")]
        public string EstimatedAis366To455Days { get; set; }

        /// <summary>
        /// quantity-to-be-charged-ais-456-plus-days
        /// </summary>
        [Name("quantity-to-be-charged-ais-456-plus-days")]
        public string QuantityToBeChargedAis456PlusDays { get; set; }

        /// <summary>
        /// estimated-ais-456-plus-days
        /// </summary>
        [Name("estimated-ais-456-plus-days")]
        public string EstimatedAis456PlusDays { get; set; }

        /// <summary>
        /// historical-days-of-supply
        /// </summary>
        [Name("historical-days-of-supply")]
        public string HistoricalDaysOfSupply { get; set; }

        /// <summary>
        /// fba-minimum-inventory-level
        /// </summary>
        [Name("fba-minimum-inventory-level")]
        public string FbaMinimumInventoryLevel { get; set; }

        /// <summary>
        /// fba-inventory-level-health-status
        /// </summary>
        [Name("fba-inventory-level-health-status")]
        public string FbaInventoryLevelHealthStatus { get; set; }

        /// <summary>
        /// Recommended ship-in quantity
        /// </summary>
        [Name("Recommended ship-in quantity")]
        public string RecommendedShipInQuantity { get; set; }

        /// <summary>
        /// Recommended ship-in date
        /// </summary>
        [Name("Recommended ship-in date")]
        public string RecommendedShipInDate { get; set; }

        /// <summary>
        /// Last updated date for Historical Days of Supply
        /// </summary>
        [Name("Last updated date for Historical Days of Supply")]
        public string LastUpdatedDateForHistoricalDaysOfSupply { get; set; }

        /// <summary>
        /// Exempted from Low-Inventory-Level fee?
        /// </summary>
        [Name("Exempted from Low-Inventory-Level fee?")]
        public string IsExemptedFromLowInventoryLevelFee { get; set; }

        /// <summary>
        /// Low-Inventory-Level fee applied in current week?
        /// </summary>
        [Name("Low-Inventory-Level fee applied in current week?")]
        public string IsLowInventoryLevelFeeAppliedInCurrentWeek { get; set; }

        /// <summary>
        /// Short term historical days of supply
        /// </summary>
        [Name("Short term historical days of supply")]
        public string ShortTermHistoricalDaysOfSupply { get; set; }

        /// <summary>
        /// Long term historical days of supply
        /// </summary>
        [Name("Long term historical days of supply")]
        public string LongTermHistoricalDaysOfSupply { get; set; }

        /// <summary>
        /// Inventory age snapshot date
        /// </summary>
        [Name("Inventory age snapshot date")]
        public string InventoryAgeSnapshotDate { get; set; }

        /// <summary>
        /// Inventory Supply at FBA
        /// </summary>
        [Name("Inventory Supply at FBA")]
        public string InventorySupplyAtFBA { get; set; }

        /// <summary>
        /// Reserved FC Transfer
        /// </summary>
        [Name("Reserved FC Transfer")]
        public string ReservedFCTransfer { get; set; }

        /// <summary>
        /// Reserved FC Processing
        /// </summary>
        [Name("Reserved FC Processing")]
        public string ReservedFCProcessing { get; set; }

        /// <summary>
        /// Reserved Customer Order
        /// </summary>
        [Name("Reserved Customer Order")]
        public string ReservedCustomerOrder { get; set; }

        /// <summary>
        /// Total Days of Supply (including units from open shipments)
        /// </summary>
        [Name("Total Days of Supply (including units from open shipments)")]
        public string TotalDaysOfSupply { get; set; }

        /// <summary>
        /// supplier
        /// </summary>
        [Name("supplier")]
        public string Supplier { get; set; }

        /// <summary>
        /// CreateDate
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// ServerName
        /// </summary>
        public string ServerName { get; set; }
    }
}
