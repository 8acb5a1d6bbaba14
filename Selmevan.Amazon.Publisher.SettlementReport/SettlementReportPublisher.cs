/*
 * Stamps settlement-report tasks with one-day windows. GetData loads the tasks queued for
 * settlement reports and sets each one's available-from and available-to dates to the previous
 * full day. Update walks the list GetData filled, so GetData must run first. It sets a start and
 * end time covering the current day and saves each task.
 */
using Selmevan.Amazon.Entity;
using Newtonsoft.Json;
using Selmevan.Amazon.Task.PublisherBase;
using System;
using Selmevan.Amazon.Services.Publisher;
using AppsettingsHelper;

namespace Selmevan.Amazon.Publisher.SettlementReport
{
    public class SettlementReportPublisher: TaskPublishBase
    {
        public SettlementReportPublisher() : base()
        {


        }

        protected override void GetData()
        {
            MQTaskInfoList = localTaskService.GetTaskInfoList(QueueNameConfig.SETTLEMENTREPORT);
            foreach (MQTaskInfo item in MQTaskInfoList)
            {
                SettlementReportViewData viewData = JsonConvert.DeserializeObject<SettlementReportViewData>(item.Task.ParamsString);
                DateTime fromDatetime, toDatetime;
                // Formatting the date with a zeroed time and parsing it back cuts off the clock
                // time; at 15:30 on day D this gives D−1 00:00 and the next line gives D 00:00.
                fromDatetime = Convert.ToDateTime(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00"));
                toDatetime = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));
                viewData.AvailableFromDate = fromDatetime;
                viewData.AvailableToDate = toDatetime;
                // Only the task in memory changes here; nothing is saved until Update.
                item.Task.ParamsString = JsonConvert.SerializeObject(viewData);
            }
        }

        protected override void Update()
        {
            foreach (MQTaskInfo item in MQTaskInfoList)
            {
                ProcesserTaskTypeViewData viewData = JsonConvert.DeserializeObject<ProcesserTaskTypeViewData>(item.Task.ParamsString);
                DateTime fromDatetime, toDatetime;
                // This window is one day later than GetData's: D 00:00 to D+1 00:00.
                fromDatetime = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));
                toDatetime = Convert.ToDateTime(DateTime.Now.AddDays(1).ToString("yyyy-MM-dd 00:00:00"));
                viewData.StarTime = fromDatetime;
                viewData.EndTime = toDatetime;
                item.Task.ParamsString = JsonConvert.SerializeObject(viewData);
                // Each task is saved on its own inside the loop.
                localTaskService.UpdateTask(item.Task);
            }
        }
    }
}
