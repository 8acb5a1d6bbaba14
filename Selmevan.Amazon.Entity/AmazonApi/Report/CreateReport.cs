namespace Selmevan.Amazon.Entity.AmazonApi.Report
{
    /// <summary>
    /// 创建报告
    /// https://developer-docs.amazon.com/sp-api/docs/report-api-v2021-06-30-reference#createreport
    /// </summary>
    public class CreateReportRequest : CommonParam
    {
        /// <summary>
        /// REQUIRED
        /// 报告的类型。
        /// GET_AFN_INVENTORY_DATA 此报告类型自 2.0 版起已弃用。
        /// 最近一个Csv表格为RESERVED
        /// ASIN,MSKU,TITLE,AVAILABLE,PENDING_CUSTOMER_ORDER_QUANTITY,PENDING_TRANSSHIP_QUANTITY,FC_PROCESSING_QUANTITY,CUSTOMER_ORDER_QUANTITY,FC_TRANSFER_QUANTITY
        /// </summary>
        public string reportType { get; set; }

        /// <summary>
        /// optional
        /// 返回数据列表的开始日期。
        /// 要使用pacific时间（PT）格式化。 格式：ISO-8601
        /// </summary>
        public string dataStartTime { get; set; }

        /// <summary>
        /// optional
        /// 返回数据列表的结束日期。
        /// 要使用pacific时间（PT）格式化。 格式：ISO-8601
        /// </summary>
        public string dataEndTime { get; set; }

        /// <summary>
        /// optional
        /// 报告所应用的任一市场的标识符。
        /// Max length:50
        /// </summary>
        public string[] marketplaceIds { get; set; }

        /// <summary>
        /// optional
        /// 报告选项作为映射，它提供了额外的元数据来为某些报告类型创建和格式化报告。
        /// 若要理解各种报告类型的结构和参数，请使用 getReportType 操作并查看 reportOptionsList 和 adhocReportOptionsList 对象。
        /// </summary>
        public ReportOptions reportOptions { get; set; }
    }

    /// <summary>
    /// 报告选项作为映射，它提供了额外的元数据来为某些报告类型创建和格式化报告。
    /// </summary>
    public class ReportOptions
    {
        /// <summary>
        /// optional
        /// 按每个位置（卖方发货地）汇总。
        /// 枚举：[“FC”，“COUNTRY”]
        /// </summary>
        public string aggregateByLocation { get; set; }

        /// <summary>
        /// optional
        /// 指定按时间段聚合（以天/周/月）
        /// 枚举：["DAY", "WEEK", "MONTH"]
        /// </summary>
        public string aggregatedByTimePeriod { get; set; }
    }

    /// <summary>
    /// 操作成功的响应
    /// </summary>
    public class CreateReportResponse
    {
        /// <summary>
        /// required
        /// 为了提供状态更新，为报告生成的另一个操作的报告 ID。
        /// </summary>
        public string reportId { get; set; }
    }
}
