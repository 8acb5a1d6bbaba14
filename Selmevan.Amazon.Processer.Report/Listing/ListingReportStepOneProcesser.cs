/*
 * Starts the listing report pipeline for one shop: it asks the report service to create a
 * _GET_MERCHANT_LISTINGS_ALL_DATA_ report. SaveData keeps the returned ReportRequestId in
 * reportRequestIdList. SetMQData then turns that list into a single step-two task, so SaveData
 * must run first. A failed request puts the same task back on the queue and logs the exception.
 */
using System;
using System.Collections.Generic;

using AppsettingsHelper;

using Newtonsoft.Json;

using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Task.ProcesserBase;

using Dalreto.Amazon.Service.Config;
using Dalreto.Amazon.Service.Config.src.ReportService.Model;

namespace Selmevan.Amazon.Processer.Report.Listing
{
    /// <summary>
    /// 第一步，创建请求报告任务
    /// </summary>
    public class ListingReportStepOneProcesser : TaskProcesserBase
    {
        /// <summary>
        /// SaveData fills this and SetMQData reads it; each successful call adds at most one id.
        /// </summary>
        public List<string> reportRequestIdList = new List<string>();

        public ListingReportStepOneProcesser(string queueName) : base(queueName) { }



        protected override void SaveData()
        {
            var taskInfo = mqTaskInfo;
            if (taskInfo == null)
            {
                return;
            }
            // The report type is fixed, so every task on this queue requests the same full listing
            // report for the task's shop.
            RequestReportRequest request = new RequestReportRequest
            {
                MWSAuthToken = taskInfo.Shop.RefreshToken,
                Merchant = taskInfo.Shop.SellerID,
                ReportType = "_GET_MERCHANT_LISTINGS_ALL_DATA_"
            };
            try
            {
                var response = MWSReportService.RequestReport(request);
                if (response != null)
                {
                    if (response.IsSetRequestReportResult())
                    {

                        RequestReportResult requestReportResult = response.RequestReportResult;
                        ReportRequestInfo reportRequestInfo = requestReportResult.ReportRequestInfo;
                        // When the response carries no request id, nothing is added and SetMQData
                        // queues no step-two task.
                        if (reportRequestInfo.IsSetReportRequestId())
                        {
                            reportRequestIdList.Add(reportRequestInfo.ReportRequestId);
                        }
                    }
                }



            }
            catch (Exception ex)
            {
                // The task is requeued unchanged with no retry limit, unlike steps two and three,
                // which lower MaxErrorCount.
                MQTaskService.AddTaskInfoToMQ(new List<MQTaskInfo> { taskInfo });
                OperationsLogs log = new OperationsLogs
                {
                    Content = ex.Message + ex.StackTrace,
                    CreateTime = DateTime.Now,
                    ShopName = this.mqTaskInfo.Shop.ShopName,
                    Type = 5,
                    TaskName = mqTaskInfo.TaskType.TaskName,
                    TaskParam = mqTaskInfo.Task.ParamsString
                };
                DatabaseLogService.Save(log);
            }


        }

        protected override void SetMQData()
        {
            if (reportRequestIdList.Count > 0)
            {
                List<MQTaskInfo> mqTaskInfos = new List<MQTaskInfo>();
                // NextToken stays unset, so step two takes its branch that queries by this id
                // list.
                var data = new ReportStepTwoViewData
                {
                    ReportRequestIdList = this.reportRequestIdList
                };
                // The shop is copied from the current task, so step two works with the same
                // credentials and seller id.
                MQTaskInfo info = new MQTaskInfo
                {
                    SequenceNumber = Sequence.SequenceNuber,
                    Shop = mqTaskInfo.Shop,
                    Task = new TaskInfo
                    {
                        CreateData = DateTime.Now,
                        ShopID = mqTaskInfo.Shop.ShopId,
                        IsEnable = true,
                        ParamsClassType = typeof(ReportStepTwoViewData).FullName,
                        ParamsString = JsonConvert.SerializeObject(data),
                    },
                    TaskType = new TaskType
                    {
                        IsEnable = true,
                        TaskName = QueueNameConfig.LISTINGREPORTSTEPTWO
                    }
                };
                mqTaskInfos.Add(info);
                MQTaskService.AddTaskInfoToMQ(mqTaskInfos);
            }
        }
    }

}
