/*
 * Keeps fixed queue name strings in one place, so every reference uses the same spelling.
 */
namespace AppsettingsHelper
{
    public class QueueNameConfig
    {
        /// <summary>
        /// Values are used exactly as written and their case varies, some lowercase and some
        /// PascalCase, so a name has to match the stored text.
        /// </summary>
        public readonly static string SHIPDATA = "shipdata";
        public readonly static string SHIPDATADETAILS = "shipdatadetails";
        public readonly static string UPDATESHIPDATAITEM = "UpdateShipDataItem";
        public readonly static string UPDATESHIPDATASTATUS = "updateshipdatastatus";
        public readonly static string ORDERLIST = "orderlist";
        public readonly static string ORDERDTAILS = "orderdetail";
        /// <summary>
        /// The restart names are distinct strings from ORDERLIST and ORDERDTAILS and name queues of
        /// their own.
        /// </summary>
        public readonly static string ORDERLISTRESTART = "OrderListRestart";
        public readonly static string ORDERETAILSRESTART = "OrderdetailRestart";
        /// <summary>
        /// Each step constant is a separate name; the step number is only part of the string.
        /// </summary>
        public readonly static string FBASTOCKREPORTSTEPONE = "FBAStockReportStepOne";
        public readonly static string FBASTOCKREPORTSTEPTWO = "FBAStockReportStepTwo";
        public readonly static string FBASTOCKREPORTSTEPTHREE = "FBAStockReportStepThree";
        public readonly static string FBASTOCKREPORTSTEPFOUR = "FBAStockReportStepFour";
        public readonly static string REPORTSTEPONE = "ReportStepOne";
        public readonly static string REPORTSTEPTWO = "ReportStepTwo";
        public readonly static string REPORTSTEPFOUR = "ReportStepFour";
        public readonly static string SETTLEMENTREPORT = "SettlementReport";
        public readonly static string SETTLEMENTREPORTINFO = "SettlementReportInfo";
        public readonly static string LISTINGREPORTSTEPONE = "ListingReportStepOne";
        public readonly static string LISTINGREPORTSTEPTWO = "ListingReportStepTwo";
        public readonly static string LISTINGREPORTSTEPTHREE = "ListingReportStepThree";
        public readonly static string LISTINGREPORTSTEPFOUR = "ListingReportStepFour";
        public readonly static string FBASTOCK = "FBAStock";
        public readonly static string FBASHIPPINGSTOCK = "FBAShippingStock";
        public readonly static string PLANORDER = "PlanOrder";
        public readonly static string FBAIssuedList = "FBAIssuedList";
        public readonly static string AmazonMskuSales = "AmazonMskuSales";

        /// <summary>
        /// Unlike the other members, this value is named as a virtual host, not a queue.
        /// </summary>
        public readonly static string SalesVirtualHost = "sales";

    }
}
