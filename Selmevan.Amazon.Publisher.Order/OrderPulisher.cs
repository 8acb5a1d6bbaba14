/*
 * Fills the inherited MQTaskInfoList with the task infos that localTaskService returns for the
 * order-list queue name; Update does nothing.
 */
using System.Threading.Tasks;

namespace Selmevan.Amazon.Publisher.Order
{
    public class OrderPulisher : Selmevan.Amazon.Task.PublisherBase.TaskPublishBase
    {
        public OrderPulisher() { }

        protected override void GetData()
        {
            MQTaskInfoList = localTaskService.GetTaskInfoList(AppsettingsHelper.QueueNameConfig.ORDERLIST);
        }

        protected override void Update()
        {
        }
    }
}
