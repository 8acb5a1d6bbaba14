/*
 * Supplies the tasks for the FBA stock report request by overriding the base publisher's
 * data-loading hook.
 */
using Selmevan.Amazon.Task.PublisherBase;
using AppsettingsHelper;
namespace Selmevan.Amazon.Publisher.Report
{
    /// <summary>
    /// 请求FBA库存报告
    /// </summary>
    public class FBAStockReportPublisher : TaskPublishBase
    {
        protected override void GetData()
        {
            // Assigning replaces any list already held in the inherited field.
            MQTaskInfoList = localTaskService.GetTaskInfoList(QueueNameConfig.FBASTOCKREPORTSTEPONE);
        }
    }
}
