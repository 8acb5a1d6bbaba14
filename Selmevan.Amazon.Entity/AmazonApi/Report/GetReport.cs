namespace Selmevan.Amazon.Entity.AmazonApi.Report
{
    /// <summary>
    /// 获取报告
    /// https://developer-docs.amazon.com/sp-api/docs/report-api-v2021-06-30-reference#getreport
    /// </summary>
    public class GetReportRequest:CommonParam
    {
        /// <summary>
        /// required
        /// 报告的标识符。
        /// Max length:50
        /// 只有一个Report的情况，就会创建第二任务
        /// </summary>
        public string reportId { get; set; }
    }

    /// <summary>
    /// 有关报告的详细信息
    /// </summary>
    public class GetReportResponse
    {
        /// <summary>
        /// optional
        /// 报告所应用的任一市场的标识符。
        /// Max length:50
        /// </summary>
        public string[] marketplaceIds { get; set; }

        /// <summary>
        /// optional
        /// 报告的标识符。
        /// Max length:50
        /// </summary>
        public string reportId { get; set; }

        /// <summary>
        /// optional
        /// 报告的类型。
        /// </summary>
        public string reportType { get; set; }

        /// <summary>
        /// optional
        /// 报告的数据开始时间。
        /// 以 PT 格式化。
        /// 格式：iso-8601
        /// </summary>
        public string dataStartTime { get; set; }

        /// <summary>
        /// optional
        /// 报告的数据结束时间。
        /// 以 PT 格式化。
        /// 格式：iso-8601
        /// </summary>
        public string dataEndTime { get; set; }

        /// <summary>
        /// optional
        /// 报告的计划标识符。
        /// Max length:50
        /// </summary>
        public string reportScheduleId { get; set; }

        /// <summary>
        /// optional
        /// 报告的创建时间。
        /// 以 PT 格式化。
        /// 格式：iso-8601
        /// </summary>
        public string createdTime { get; set; }

        /// <summary>
        /// optional
        /// 报告的处理状态。
        /// 枚举：["CANCELLED", "DONE", "FATAL", "IN_PROGRESS", "IN_QUEUE"]
        /// </summary>
        public ProcessingStatusEnum processingStatus { get; set; }

        /// <summary>
        /// optional
        /// 报告开始处理的时间。
        /// 以 PT 格式化。
        /// 格式：iso-8601
        /// </summary>
        public string processingStartTime { get; set; }

        /// <summary>
        /// optional
        /// 报告处理完成时的时间。
        /// 以 PT 格式化。
        /// 格式：iso-8601
        /// </summary>
        public string processingEndTime { get; set; }

        /// <summary>
        /// required
        /// 报告的标识符。
        /// Max length:50
        /// 注意：如果废弃将会收到指定错误代码和 HTTP 状态码 404。
        /// Max length:50
        /// </summary>
        public string reportDocumentId { get; set; }
    }
}
