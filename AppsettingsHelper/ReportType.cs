/*
 * Holds Amazon report type identifiers as constant strings, each with a Chinese description of the
 * report.
 */
namespace AppsettingsHelper
{
    /// <summary>
    /// Each value has to match the report type text exactly, so the settlement identifier keeps its
    /// leading and trailing underscores.
    /// </summary>
    public class ReportType
    {
        /// <summary>
        /// 发放报告
        /// </summary>
        public readonly static string SETTLEMENTREPORT = "_GET_V2_SETTLEMENT_REPORT_DATA_FLAT_FILE_";
        /// <summary>
        /// FBA库存情况报告（新报告）
        /// </summary>
        public readonly static string FBAInventoryHealthReport = "GET_FBA_FULFILLMENT_INVENTORY_HEALTH_DATA";
        /// <summary>
        /// FBA管理库存
        /// </summary>
        public readonly static string FBAManageInventory = "GET_FBA_MYI_UNSUPPRESSED_INVENTORY_DATA";
        /// <summary>
        /// FBA管理库存情况报告
        /// </summary>
        public readonly static string FBAManageInventoryHealthReport = "GET_FBA_INVENTORY_PLANNING_DATA";
        /// <summary>
        /// FBA预估费用报告
        /// </summary>
        public readonly static string FBAFeePreviewReport = "GET_FBA_ESTIMATED_FBA_FEES_TXT_DATA";
        /// <summary>
        /// FBA超额库存报告
        /// </summary>
        public readonly static string FBAManageExcessInventoryReport = "GET_EXCESS_INVENTORY_DATA";
    }
}
