/*
 * Starts a report chain for one shop. For each report type in reportTypeList, it asks the Amazon
 * report API to create a report covering all of the task's marketplaces, then queues one
 * REPORTSTEPTWO task per report id it gets back. SaveData fills endpointUrl, region and
 * reportIdDic, and SetMQData reads them and gives every task of the run a common Guid. Only the
 * ledger summary type gets extra settings, which RequestProcess adds. Failures are always logged,
 * and they are requeued only when the message is not a listed one and the local hour is within the
 * daytime window.
 */
using Newtonsoft.Json;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.AmazonApi.Report;
using Selmevan.Amazon.Task.ProcesserBase;
using System;
using System.Collections.Generic;
using System.Linq;
using Selmevan.Amazon.Service.RespApi;
namespace Selmevan.Amazon.Processer.Report.Report
{
    public class ReportStepOneProcesser : TaskProcesserBase
    {
        string endpointUrl = string.Empty;
        string region = string.Empty;
        /// <summary>
        /// Maps report type to report id for reports created in this run; a type whose creation
        /// returned no id is absent and gets no follow-up task.
        /// </summary>
        private Dictionary<string, string> reportIdDic = new Dictionary<string, string>();
        /// <summary>
        /// Static, so every instance shares one list; requests are sent in this order.
        /// </summary>
        static List<string> reportTypeList = new List<string>()
        {
            //商品列表报告
            "GET_MERCHANT_LISTINGS_ALL_DATA",
            //FBA配送预估费用
            "GET_FBA_ESTIMATED_FBA_FEES_TXT_DATA",
            //日库存账本商品汇总的报告
            "GET_LEDGER_SUMMARY_VIEW_DATA",          
        };

        public ReportStepOneProcesser(string queueName) : base(queueName)
        {
        }

        protected override void SaveData()
        {
            // Requires a task, an endpoint, a shop and at least one marketplace; otherwise it
            // returns without any request.
            if (mqTaskInfo== null || mqTaskInfo.Endpoint == null || mqTaskInfo.Shop == null || mqTaskInfo.AmazonMarketplaces.Count == 0)
                return;
           
             endpointUrl = mqTaskInfo.Endpoint.EndpointUrl;
             region = mqTaskInfo.Endpoint.AWSArea;
             try
             {
                 AmazonAccessTokenService amazonAccessTokenService = new AmazonAccessTokenService();
                 string accessToken = amazonAccessTokenService.GetAccessToken(mqTaskInfo.Shop.ShopName, mqTaskInfo.Shop.SellerID);
                 var amazonReportApiService = new AmazonReportApiService();
                 reportTypeList.ForEach(perType =>
                 {
                     CreateReportRequest requestModel = new CreateReportRequest()
                     {
                         EndpointUrl = endpointUrl,
                         AccessToken = accessToken,
                         Region = region,
                         reportType = perType,
                         marketplaceIds = mqTaskInfo.AmazonMarketplaces.Select(s => s.MarketplaceId).ToArray(),
                     };

                     // Sets the date range and options for types that need them (the ledger
                     // summary asks for last month by country).
                     RequestProcess(requestModel, perType);

                     // Types are requested one after another. If a call throws, the loop stops,
                     // and the types already created stay in reportIdDic for SetMQData.
                     var resp = amazonReportApiService.CreateReport(requestModel);
                     if (!string.IsNullOrEmpty(resp.reportId))
                     {
                         reportIdDic.Add(perType, resp.reportId);
                     }
                 });
             }
             catch (Exception ex)
             {
                int hour = DateTime.Now.Hour;
                // Requeues only when the message is not in ErrorMessage.Messages and the local
                // hour is 8 through 20 inclusive; a failure at 21:30 has hour 21, so it is only
                // logged. A requeued task sends every create request again.
                if (!Entity.AmazonApi.ErrorMessage.Messages.Contains(ex.Message)&& hour >= 8 && hour <= 20)//配额不足的消息就不进入队列再次执行
                {
                  this.MQTaskService.AddTaskInfoToMQ(new List<MQTaskInfo>() { mqTaskInfo });
                }
                OperationsLogs logs = new OperationsLogs()
                {
                    Content = ex.Message + ex.StackTrace,
                    CreateTime = DateTime.Now,
                    ShopName = mqTaskInfo.Shop.ShopName,
                    Type = 5,
                    TaskName = mqTaskInfo.TaskType.TaskName,
                    TaskParam = mqTaskInfo.Task.ParamsString
                };
                this.DatabaseLogService.Save(logs);
            }      

        }

        private void RequestProcess(CreateReportRequest createReportRequest, string reportType)
        {
            // Only the ledger summary type is changed; the other types go out with just type and
            // marketplaces.
            switch (reportType)
            {
                case "GET_LEDGER_SUMMARY_VIEW_DATA"://日库存账本商品汇总的报告
                    //上一个月1号到上一个月最后一天  比如当前是2月12号，上一个月1号到1月31号
                    var today = DateTime.Today;
                    DateTime firstDayOfThisMonth = new DateTime(today.Year, today.Month, 1);
                    // For a run in January, going back one month from the first of this month
                    // lands on the first of December of the previous year, so AddMonths handles
                    // the year change.
                    var preMonth1st = firstDayOfThisMonth.AddMonths(-1);
                    // Stepping forward a month and back a day gives the last day of the previous
                    // month, whether it has 28, 29, 30 or 31 days.
                    var preMonthLast = preMonth1st.AddMonths(1).AddDays(-1);
                    // Date-only strings, so both ends of the range are whole days.
                    createReportRequest.dataStartTime = preMonth1st.ToString("yyyy-MM-dd");
                    createReportRequest.dataEndTime = preMonthLast.ToString("yyyy-MM-dd");
                    ReportOptions reportOptions = new ReportOptions();
                    // Asks for the ledger summary per country and per month, which together with
                    // the range above gives one month of figures.
                    reportOptions.aggregateByLocation = "COUNTRY";
                    reportOptions.aggregatedByTimePeriod = "MONTHLY";
                    createReportRequest.reportOptions = reportOptions;
                    break;
            }        
        }


        protected override void SetMQData()
        {
            if (reportIdDic.Count > 0)
            {
                // One Guid for all reports created in this run, carried into every step-two task.
                var guid = Guid.NewGuid().ToString();
                foreach (var item in reportIdDic)
                {
                    // A new list per report, so each task is sent in its own AddTaskInfoToMQ call
                    // inside the loop.
                    var taskList = new List<MQTaskInfo>();
                    var viewData = new GetReportViewData()
                    {
                        EndpointUrl = endpointUrl,
                        Region = region,
                        reportId = item.Value,
                        ReportType = item.Key,
                        Guid= guid
                    };
                    var mqTask = new MQTaskInfo()
                    {
                        SequenceNumber = AppsettingsHelper.Sequence.SequenceNuber,
                        Shop = mqTaskInfo.Shop,
                        Task = new TaskInfo()
                        {
                            CreateData = DateTime.Now,
                            ShopID = mqTaskInfo.Shop.ShopId,
                            IsEnable = true,
                            ParamsClassType = "Selmevan.Amazon.Entity.GetReportViewData",
                            ParamsString = JsonConvert.SerializeObject(viewData)
                        },
                        TaskType = new TaskType()
                        {
                            IsEnable = true,
                            TaskName = AppsettingsHelper.QueueNameConfig.REPORTSTEPTWO
                        }
                    };
                    taskList.Add(mqTask);
                    this.MQTaskService.AddTaskInfoToMQ(taskList);
                }                  
            }
        }

    }
}
