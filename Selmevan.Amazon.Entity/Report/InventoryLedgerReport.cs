/*
 * Binds one row of the inventory ledger report through CsvHelper Name attributes that must equal
 * the header text exactly, including spaces and case. All ledger columns, balances and movement
 * counts included, are strings, so a blank or non-numeric cell reads without error and sums need
 * parsing first. ShopID, ShopName, CreateDate and ServerName carry no attribute and are matched by
 * property name instead.
 */
using CsvHelper.Configuration.Attributes;
using System;

namespace Selmevan.Amazon.Entity.Report
{    
    public class InventoryLedgerReport
    {
        public int ShopID { get; set; }

        public string ShopName { get; set; }

        [Name("Date")]
        public string Date { get; set; }

        [Name("FNSKU")]
        public string FNSKU { get; set; }

        [Name("ASIN")]
        public string ASIN { get; set; }

        [Name("MSKU")]
        public string MSKU { get; set; }

        [Name("Title")]
        public string Title { get; set; }

        [Name("Disposition")]
        public string Disposition { get; set; }

        /// <summary>
        /// Headers with spaces need the attribute, because the property name alone would not match
        /// "Starting Warehouse Balance".
        /// </summary>
        [Name("Starting Warehouse Balance")]
        public string StartingWarehouseBalance { get; set; }

        [Name("In Transit Between Warehouses")]
        public string InTransitBetweenWarehouses { get; set; }

        [Name("Receipts")]
        public string Receipts { get; set; }

        [Name("Customer Shipments")]
        public string CustomerShipments { get; set; }

        [Name("Customer Returns")]
        public string CustomerReturns { get; set; }

        [Name("Vendor Returns")]
        public string VendorReturns { get; set; }

        /// <summary>
        /// A slash cannot appear in an identifier, so only this attribute links the "In/Out" column
        /// to the property.
        /// </summary>
        [Name("Warehouse Transfer In/Out")]
        public string WarehouseTransferInAndOut { get; set; }

        [Name("Found")]
        public string Found { get; set; }

        [Name("Lost")]
        public string Lost { get; set; }

        [Name("Damaged")]
        public string Damaged { get; set; }

        [Name("Disposed")]
        public string Disposed { get; set; }

        [Name("Other Events")]
        public string OtherEvents { get; set; }

        /// <summary>
        /// Kept as text, like every other balance here, so comparing it with the starting balance
        /// needs a parse.
        /// </summary>
        [Name("Ending Warehouse Balance")]
        public string EndingWarehouseBalance { get; set; }

        [Name("Unknown Events")]
        public string UnknownEvents { get; set; }

        [Name("Location")]
        public string Location { get; set; }

        [Name("Store")]
        public string Store { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 服务器
        /// </summary>
        public string ServerName { get; set; }
    }
}
