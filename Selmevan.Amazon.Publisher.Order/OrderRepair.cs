/*
 * Loads the order-list task infos and rewrites each task's JSON parameters to cover yesterday
 * through today, marked as a repair, then collects them in MQTaskInfoList.
 */
using Newtonsoft.Json;
using Selmevan.Amazon.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selmevan.Amazon.Publisher.Order 
{
    public class OrderRepair : Selmevan.Amazon.Task.PublisherBase.TaskPublishBase
    {
        public OrderRepair() { }      

        protected override void GetData()
        {
            var listTaskInfo = localTaskService.GetTaskInfoList(AppsettingsHelper.QueueNameConfig.ORDERLIST);
            MQTaskInfoList = new System.Collections.Generic.List<MQTaskInfo>();
            foreach (var item in listTaskInfo)
            {
                var viewData = JsonConvert.DeserializeObject<ProcesserTaskTypeViewData>(item.Task.ParamsString);
                // Formatting with "d" and parsing back drops the time of day, so at 14:30 on the
                // 15th the start becomes midnight on the 14th.
                viewData.StarTime = Convert.ToDateTime(DateTime.Now.AddDays(-1).ToString("d"));
                viewData.EndTime = Convert.ToDateTime(DateTime.Now.ToString("d"));
                viewData.IsRepair = true;
                // The changed range is written back into the task's JSON parameters.
                item.Task.ParamsString = JsonConvert.SerializeObject(viewData);
                MQTaskInfoList.Add(item);
            }
        }

        protected override void Update()
        {
        }
    }
}
