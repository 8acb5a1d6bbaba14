/*
 * Holds one row of an excess inventory report read through CsvHelper. Unlike the health report,
 * its headers are title-case phrases with spaces, hyphens and parentheses, and each Name attribute
 * must repeat them character for character. All report columns are strings, so prices, quantities
 * and days of supply arrive as raw text. ShopID, ShopName, CreateDate and ServerName have no Name
 * attribute.
 */
using System;
using CsvHelper.Configuration.Attributes;

namespace Selmevan.Amazon.Entity
{
    public class FBAManageExcessInventory
    {
        public int ShopID { get; set; }
        public string ShopName { get; set; }
        [Name("Date")]
        public string Date { get; set; }
        [Name("MSKU")]
        public string MSKU { get; set; }
        [Name("FNSKU")]
        public string FNSKU { get; set; }
        [Name("Asin")]
        public string Asin { get; set; }
        [Name("Product Name")]
        public string ProductName { get; set; }
        [Name("Condition")]
        public string Condition { get; set; }
        [Name("Fulfilled By")]
        public string FulfilledBy { get; set; }
        [Name("Total Quantity (Sellable)")]
        public string TotalQuantity { get; set; }
        [Name("Estimated Excess")]
        public string EstimatedExcess { get; set; }
        [Name("Days Of Supply")]
        public string DaysOfSupply { get; set; }
        [Name("Excess Threshold")]
        public string ExcessThreshold { get; set; }
        [Name("Units Sold - Last 7 Days")]
        public string UnitsSoldLast7Days { get; set; }
        /// <summary>
        /// The "Units Sold - Last 30 Days" column fills LengtUnitsSoldLast30DayshAndGirth, because
        /// the Name attribute, not the property name, decides the mapping; code that reads the 30
        /// day count must use this property.
        /// </summary>
        [Name("Units Sold - Last 30 Days")]
        public string LengtUnitsSoldLast30DayshAndGirth { get; set; }
        [Name("Units Sold - Last 60 Days")]
        public string UnitsSoldLast60Days { get; set; }
        [Name("Units Sold - Last 90 Days")]
        public string UnitsSoldLast90Days { get; set; }
        [Name("Alert")]
        public string Alert { get; set; }
        [Name("Your Price")]
        public string YourPrice { get; set; }
        [Name("Lowest Price (Includes Shipping)")]
        public string LowestPrice { get; set; }
        [Name("Buybox Price")]
        public string BuyboxPrice { get; set; }
        [Name("Recommended action")]
        public string RecommendedAction { get; set; }
        [Name("Healthy Inventory Level")]
        public string HealthyInventoryLevel { get; set; }
        [Name("Recommended sales price")]
        public string RecommendedSalesPrice { get; set; }
        /// <summary>
        /// Recommended sale duration is given in days according to its header, yet it is kept as
        /// text like the rest.
        /// </summary>
        [Name("Recommended sale duration (days)")]
        public string RecommendedSaleDuration { get; set; }
        [Name("Estimated total storage cost")]
        public string EstimatedTotalStorageCost { get; set; }
        [Name("Recommended Removal Quantity")]
        public string RecommendedRemovalQuantity { get; set; }
        [Name("Estimated cost savings of removal")]
        public string EstimatedCostSavingsOfRemoval { get; set; }
        public DateTime CreateDate { get; set; }
        public string ServerName { get; set; }
    }
}
