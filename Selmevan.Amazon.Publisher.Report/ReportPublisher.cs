/*
 * Supplies the tasks for pulling the order, FBA stock and listing reports through the base
 * publisher's data-loading hook.
 */
using Selmevan.Amazon.Task.PublisherBase;
using AppsettingsHelper;
namespace Selmevan.Amazon.Publisher.Report
{
    /// <summary>
    /// 拉取报告 订单报告 FBA库存报告 匹配商品报告
    /// </summary>
    public class ReportPublisher : TaskPublishBase
    {
        protected override void GetData()
        {
            // All three report kinds share one queue key here.
            MQTaskInfoList = localTaskService.GetTaskInfoList(QueueNameConfig.REPORTSTEPONE);
        }
    }
}
