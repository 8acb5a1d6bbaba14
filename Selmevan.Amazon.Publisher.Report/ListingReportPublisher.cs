/*
 * Supplies the tasks for the listing report request by overriding the base publisher's
 * data-loading hook.
 */
using Selmevan.Amazon.Task.PublisherBase;
using AppsettingsHelper;
namespace Selmevan.Amazon.Publisher.Report
{
    /// <summary>
    /// 请求匹配商品报告
    /// </summary>
    public class ListingReportPublisher : TaskPublishBase
    {
        protected override void GetData()
        {
            // The queue key is the only difference from the other report publishers.
            MQTaskInfoList = localTaskService.GetTaskInfoList(QueueNameConfig.LISTINGREPORTSTEPONE);
        }
    }
}
