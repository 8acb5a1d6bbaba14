/*
 * Turns one shop's settlement-report task into one follow-up task per report. SaveData asks the
 * report service for settlement reports that became available in a one-day window and collects
 * their ids in ReportIdList. SetMQData then posts one SETTLEMENTREPORTINFO task per collected id,
 * so it only has work after SaveData has filled the list on the same instance. If the list request
 * throws, the incoming task is put back on the queue and the error is logged.
 */
using AppsettingsHelper;
using Newtonsoft.Json;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Task.ProcesserBase;
using Dalreto.Amazon.Service.Config;
using Dalreto.Amazon.Service.Config.src.ReportService.Model;
using System;

using System.Collections.Generic;




namespace Selmevan.Amazon.Processer.SettlementReport
{
    /// <summary>
    /// Settlement Report请求
    /// </summary>
    public class SimpleProcesserSettlementReport : TaskProcesserBase
    {
        public string NextToken;
        public List<string> ReportIdList = new List<string>();
        TypeList typeList = new TypeList();
        public SimpleProcesserSettlementReport(string queueName) : base(queueName)
        {
        }
        protected override void SaveData()
        {
            try
            {
                if (null != mqTaskInfo)
                {
                    // A task without parameters ends here and adds no ids.
                    if (string.IsNullOrEmpty(mqTaskInfo.Task.ParamsString))
                        return;
                    var paramsData = JsonConvert.DeserializeObject<SettlementReportViewData>(mqTaskInfo.Task.ParamsString);
                    typeList.Type.Add(ReportType.SETTLEMENTREPORT);
                    // Formatting to a date string and parsing it back drops the time of day: a run
                    // at 14:30 gives AvailableFromDate at midnight of the previous day and
                    // AvailableToDate at midnight of the current day.
                    GetReportListRequest request = new GetReportListRequest()
                    {
                        Merchant = mqTaskInfo.Shop.SellerID,
                        MWSAuthToken = mqTaskInfo.Shop.RefreshToken,
                        AvailableFromDate = System.Convert.ToDateTime(DateTime.Now.AddDays(-1).ToString("yyyy/MM/dd")),
                        AvailableToDate = System.Convert.ToDateTime(DateTime.Now.ToString("yyyy/MM/dd"))
                    };
                    //赋值Report类型
                    request.ReportTypeList = typeList;
                    //请求接口
                    GetReportListResponse response = MWSReportService.GetReportList(request);
                    if (null != response)
                    {
                        if (response.IsSetGetReportListResult())
                        {
                            // A null or empty ReportInfo adds nothing to ReportIdList.
                            if (response.GetReportListResult.ReportInfo != null && response.GetReportListResult.ReportInfo.Count > 0)
                            {
                                response.GetReportListResult.ReportInfo.ForEach(item =>
                                {
                                    ReportIdList.Add(item.ReportId);
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The failed task is queued again before logging, so it can be processed again
                // later.
                MQTaskService.AddTaskInfoToMQ(new List<MQTaskInfo>() { mqTaskInfo }, "/");
                OperationsLogs logs = new OperationsLogs()
                {
                    Content = e.Message + e.StackTrace,
                    CreateTime = DateTime.Now,
                    ShopName = mqTaskInfo.Shop.ShopName,
                    Type = 5,
                    TaskName=mqTaskInfo.TaskType.TaskName,
                    TaskParam=mqTaskInfo.Task.ParamsString
                };
                DatabaseLogService.Save(logs);
            }
        }
        /// <summary>
        /// 请求结果加入队列
        /// </summary>
        protected override void SetMQData()
        {
            // With no ids, nothing is posted, not even an empty batch.
            if (ReportIdList.Count > 0)
            {
                List<MQTaskInfo> mqTaskInfos = new List<MQTaskInfo>();
                foreach (var item in ReportIdList)
                {
                    ReportViewData reportView = new ReportViewData()
                    {
                        ReportId = item
                    };
                    // Each follow-up task reuses this task's shop, so the info processor calls the
                    // service with the same seller and token. Its ParamsString is a ReportViewData
                    // holding a single report id, which is the type that processor deserializes.
                    MQTaskInfo reportTask = new MQTaskInfo()
                    {
                        SequenceNumber = Sequence.SequenceNuber,
                        Shop = mqTaskInfo.Shop,
                        Task = new TaskInfo()
                        {
                            CreateData = DateTime.Now,
                            ShopID = mqTaskInfo.Shop.ShopId,
                            IsEnable = true,
                            ParamsClassType = "Selmevan.Amazon.Entity.ReportViewData",
                            ParamsString = JsonConvert.SerializeObject(reportView),
                        },
                        TaskType = new TaskType()
                        {
                            IsEnable = true,
                            TaskName = QueueNameConfig.SETTLEMENTREPORTINFO,
                        }

                    };
                    mqTaskInfos.Add(reportTask);
                }
                // All the follow-up tasks are posted together in one call after the loop has built
                // them.
                MQTaskService.AddTaskInfoToMQ(mqTaskInfos, "/");
            }
        }
    }
}
