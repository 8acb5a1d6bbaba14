namespace Selmevan.Amazon.Entity.AmazonApi.Report
{
    /// <summary>
    /// 通过ReportDocumentId 获取 下载Report 的下载地址
    /// https://developer-docs.amazon.com/sp-api/docs/report-api-v2021-06-30-reference#getreportdocument
    /// </summary>
    public class GetReportDocumentRequest : CommonParam
    {
        /// <summary>
        /// required
        /// 报告文档（实体）的标识符。
        /// Max length:50
        /// </summary>
        public string reportDocumentId { get; set; }
    }

    /// <summary>
    /// The compressionAlgorithm field is null when the document is not compressed. A caller must
    /// check it before reading the download, or else a GZIP body gets parsed as plain text.
    /// </summary>
    public class GetReportDocumentResponse
    {
        /// <summary>
        /// required
        /// 报告文档（实体）的标识符。
        /// Max length:50
        /// </summary>
        public string reportDocumentId { get; set; }

        /// <summary>
        /// required
        /// 下载报告文档（实体）的 URL。
        /// </summary>
        public string url { get; set; }

        /// <summary>
        /// optional
        /// 已对报告文档（实体）应用的用于压缩的算法。如果未压缩则省略此字段，相反为 null。
        /// 枚举：["GZIP"]
        /// </summary>
        public string compressionAlgorithm { get; set; }
    }

    /// <summary>
    /// 报告文档（实体）的处理状态。
    /// </summary>
    public enum CompressionAlgorithmEnum
    {
        /// <summary>
        /// Despite its name, this enum holds the processing-status values and no compression
        /// values. It does not match the string used in compressionAlgorithm.
        /// </summary>
        CANCELLED,
        DONE,
        FATAL,
        IN_PROGRESS,
        IN_QUEUE
    }
}
