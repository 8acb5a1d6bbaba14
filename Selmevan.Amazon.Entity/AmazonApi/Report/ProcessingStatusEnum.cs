/*
 * Five report processing states with implicit values zero (CANCELLED) through four (IN_QUEUE).
 */
namespace Selmevan.Amazon.Entity.AmazonApi.Report
{
    /// <summary>
    /// 报告的处理状态。
    /// </summary>
    public enum ProcessingStatusEnum
    {
        CANCELLED,
        DONE,
        FATAL,
        IN_PROGRESS,
        IN_QUEUE
    }
}
