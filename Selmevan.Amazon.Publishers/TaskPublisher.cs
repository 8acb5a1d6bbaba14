/*
 * Reads the task records stored under the ship-data queue name and moves each one's date window
 * forward by one day. GetData fills MQTaskInfoList, and Update rewrites and saves each task in
 * that list.
 */
using System;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Services;
using Selmevan.Amazon.Services.Publisher;
using Selmevan.Amazon.Task.PublisherBase;
using Selmevan.Amazon.Services.Processer;
using System.Threading.Tasks;
using AppsettingsHelper;
using Newtonsoft.Json;

namespace Selmevan.Amazon.Publishers
{
    public class TaskPublisher : TaskPublishBase
    {
        public TaskPublisher() : base() { }

        protected override void GetData()
        {
            MQTaskInfoList = localTaskService.GetTaskInfoList(AppsettingsHelper.QueueNameConfig.SHIPDATA);
        }

        protected override void Update()
        {
            foreach (var item in MQTaskInfoList)
            {
                ProcesserTaskTypeViewData viewData = JsonConvert.DeserializeObject<ProcesserTaskTypeViewData>(item.Task.ParamsString);
                var starttime = viewData.EndTime;
                // The new window starts at the old end time and runs one day past it, so an old
                // end at day D gives a window from D to D+1. Convert.ToDateTime parses the stored
                // end value before the day is added.
                var endtime = Convert.ToDateTime(viewData.EndTime).AddDays(1);
                viewData.StarTime = starttime;
                viewData.EndTime = endtime;
                // The changed parameters are written back as JSON into the task and then saved, so
                // the next read picks up the shifted window.
                item.Task.ParamsString = JsonConvert.SerializeObject(viewData);
                localTaskService.UpdateTask(item.Task);
            }
        }
    }
}
