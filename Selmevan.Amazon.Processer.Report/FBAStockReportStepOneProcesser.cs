/*
 * Asks Amazon to create one report per type listed in the FBAReportType setting for a shop, then
 * queues a follow-up task for each report created. SaveData keeps the endpoint URL and region in
 * fields and fills reportIdDic, mapping each report type to its returned reportId. SetMQData then
 * reads that same state to build GetReportViewData parameters for the FBASTOCKREPORTSTEPTWO queue.
 * It queues one task per report, all stamped with one shared Guid. SetMQData depends on SaveData
 * having run first on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.Enums;
using Selmevan.Amazon.Entity.AmazonApi.Report;
using Selmevan.Amazon.Services.Processer;
using Selmevan.Amazon.Task.ProcesserBase;

namespace Selmevan.Amazon.Processer.Report
{
    public class FBAStockReportStepOneProcesser : TaskProcesserBase
    {
        /// <summary>
        /// Set in SaveData and read later in SetMQData, so both calls must use the same instance.
        /// </summary>
        private string endpointUrl = string.Empty;
        private string region = string.Empty;
        /// <summary>
        /// As a static field, this is read once when the type is first used, so later changes to
        /// the setting are not seen.
        /// </summary>
        private static string fbaReportTypeStr = AppsettingsHelper.Appsettings.Instance.GetByKey("FBAReportType");

        /// <summary>
        /// Keys are report types. Add throws if the setting lists a type twice, for example "A,A",
        /// and that exception lands in the catch below.
        /// </summary>
        private Dictionary<string, string> reportIdDic = new Dictionary<string, string>();

        public FBAStockReportStepOneProcesser(string queueName) : base(queueName)
        {
        }
        protected override void SaveData()
        {
            var info = this.mqTaskInfo;
            if (info != null)
            {
                // Without an endpoint, a shop or at least one marketplace, nothing is requested,
                // so SetMQData finds the dictionary empty and queues nothing.
                if (info.Endpoint != null && info.Shop != null && info.AmazonMarketplaces.Count > 0)
                {
                    // This throw is outside the try, so it is not logged or requeued here.
                    if (string.IsNullOrEmpty(fbaReportTypeStr))
                    {
                        throw new Exception("FBAReportType配置信息不能为空！");
                    }

                    endpointUrl = info.Endpoint.EndpointUrl;
                    region = info.Endpoint.AWSArea;

                    try
                    {
                        // Types are split on commas and trimmed, so "A, B" sends "A" and "B".
                        var fbaReportTypeList = fbaReportTypeStr.Split(',', StringSplitOptions.TrimEntries);
                        Service.RespApi.AmazonAccessTokenService accessTokenService = new Service.RespApi.AmazonAccessTokenService();
                        string accessToken = accessTokenService.GetAccessToken(info.Shop.ShopName, info.Shop.SellerID);

                        Service.RespApi.AmazonReportApiService service = new Service.RespApi.AmazonReportApiService();

                        foreach (var reportType in fbaReportTypeList)
                        {
                            CreateReportRequest request = new CreateReportRequest
                            {
                                EndpointUrl = endpointUrl,
                                AccessToken = accessToken,
                                Region = region,

                                reportType = reportType,
                                marketplaceIds = info.AmazonMarketplaces.Select(s => s.MarketplaceId).ToArray(),

                            };

                            var response = service.CreateReport(request);
                            // A type whose response lacks a reportId is dropped, and no follow-up
                            // task is queued for it.
                            if (!string.IsNullOrEmpty(response.reportId))
                            {
                                reportIdDic.Add(reportType, response.reportId);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The task is requeued only for messages not in the known ErrorMessage
                        // list, and only between 08:00 and 20:59 local time. For example, a
                        // failure at 21:15 is logged but not retried. Reports created before the
                        // exception stay in reportIdDic, so SetMQData still queues them.
                        int hour = DateTime.Now.Hour;
                        if (!Entity.AmazonApi.ErrorMessage.Messages.Contains(ex.Message) && hour >= 8 && hour <= 20)
                        {
                            //add到队列
                            MQTaskService.AddTaskInfoToMQ(new List<Selmevan.Amazon.Entity.MQTaskInfo> { info }, "/");
                        }
                            //插入到日志表
                            OperationsLogs operationLog = new OperationsLogs
                            {
                                Content = ex.Message + ex.StackTrace,
                                CreateTime = DateTime.Now,
                                ShopName = mqTaskInfo.Shop.ShopName,
                                Type = (int)LogType.BackstageLog,
                                TaskName = mqTaskInfo.TaskType.TaskName,
                                TaskParam = mqTaskInfo.Task.ParamsString,
                            };
                            // Logging happens whether or not the task was requeued.
                            DatabaseLogService.Save(operationLog);
                        
                    }
                }
            }
        }

        protected override void SetMQData()
        {
            if (reportIdDic.Count > 0)
            {
                // One Guid is shared by every follow-up task from this run, tying those tasks
                // together.
                string guid = Guid.NewGuid().ToString();
                foreach (KeyValuePair<string, string> d in reportIdDic)
                {
                    // Each report gets its own one-item list and its own enqueue call.
                    List<MQTaskInfo> mqTaskInfoList = new List<MQTaskInfo>();
                    //加入到队列
                    GetReportViewData viewData = new GetReportViewData
                    {
                        EndpointUrl = endpointUrl,
                        Region = region,
                        reportId = d.Value,
                        ReportType = d.Key,
                        Guid=guid,
                    };
                    // The follow-up task carries the same shop and targets the
                    // FBASTOCKREPORTSTEPTWO queue. Its parameters are the serialized
                    // GetReportViewData.
                    MQTaskInfo mqTask = new MQTaskInfo
                    {
                        SequenceNumber = AppsettingsHelper.Sequence.SequenceNuber,
                        Shop = this.mqTaskInfo.Shop,
                        Task = new TaskInfo
                        {
                            CreateData = DateTime.Now,
                            ShopID = this.mqTaskInfo.Shop.ShopId,
                            IsEnable = true,
                            ParamsClassType = "Selmevan.Amazon.Entity.GetReportViewData",
                            ParamsString = Newtonsoft.Json.JsonConvert.SerializeObject(viewData),
                        },
                        TaskType = new TaskType
                        {
                            IsEnable = true,
                            TaskName = AppsettingsHelper.QueueNameConfig.FBASTOCKREPORTSTEPTWO
                        },
                    };
                    mqTaskInfoList.Add(mqTask);
                    MQTaskService.AddTaskInfoToMQ(mqTaskInfoList, "/");
                }
            }
        }
    }
}
