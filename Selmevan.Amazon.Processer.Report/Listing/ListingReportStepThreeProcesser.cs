/*
 * Given a list of report request ids, or a NextToken from an earlier page, lists the matching
 * reports and collects their ReportIds. Each ReportId becomes its own step-four download task.
 * When the service returns another page token, the same task is queued again carrying only that
 * token, which keeps paging until no token comes back. SetMQData depends on NextToken and
 * reportIdList having been filled by SaveData.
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
    /// 查找是否接受完成
    /// </summary>
    public class ListingReportStepThreeProcesser : TaskProcesserBase
    {
        /// <summary>
        /// Set only when the response reports a further page; SetMQData requeues this task while
        /// the value is non-empty.
        /// </summary>
        public string NextToken;
        public List<string> reportRequestIdList = new List<string>();
        /// <summary>
        /// Each entry here becomes one step-four task.
        /// </summary>
        public List<string> reportIdList = new List<string>();

        public ListingReportStepThreeProcesser(string queueName) : base(queueName) { }



        protected override void SaveData()
        {
            var taskInfo = mqTaskInfo;
            if (taskInfo == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(taskInfo.Task.ParamsString))
            {
                return;
            }
            // This runs outside the try block, so a JSON error here is not retried or logged.
            var data = JsonConvert.DeserializeObject<ReportStepThreeViewData>(taskInfo.Task.ParamsString);
            try
            {
                List<ReportInfo> reportInfos = new List<ReportInfo>();
                // A token takes precedence: on later pages the request ids are not sent, and the
                // token alone selects the next page.
                if (!string.IsNullOrEmpty(data.NextToken))
                {
                    GetReportListByNextTokenRequest request = new GetReportListByNextTokenRequest
                    {
                        MWSAuthToken = taskInfo.Shop.RefreshToken,
                        NextToken = data.NextToken,
                        Merchant = taskInfo.Shop.SellerID
                    };
                    var response = MWSReportService.GetReportListByNextToken(request);
                    if (response != null)
                    {
                        if (response.IsSetGetReportListByNextTokenResult())
                        {

                            var getResult = response.GetReportListByNextTokenResult;

                            if (getResult.IsSetNextToken())
                            {
                                NextToken = getResult.NextToken;
                            }
                            reportInfos = getResult.ReportInfo;
                        }
                    }
                }
                else
                {

                    // On the first page, the list is limited to reports generated for the request
                    // ids that step two forwarded.
                    GetReportListRequest request = new GetReportListRequest
                    {
                        MWSAuthToken = taskInfo.Shop.RefreshToken,
                        Merchant = taskInfo.Shop.SellerID,

                        ReportRequestIdList = new IdList
                        {
                            Id = data.ReportRequestIdList
                        }
                    };
                    var response = MWSReportService.GetReportList(request);
                    if (response != null)
                    {
                        if (response.IsSetGetReportListResult())
                        {

                            var getResult = response.GetReportListResult;

                            if (getResult.IsSetNextToken())
                            {
                                NextToken = getResult.NextToken;
                            }
                            reportInfos = getResult.ReportInfo;
                        }
                    }
                }
                // When the response or result is missing, reportInfos stays the empty list, and
                // nothing is queued for step four.
                foreach (var item in reportInfos)
                {
                    if (item.IsSetReportId())
                    {
                        reportIdList.Add(item.ReportId);
                    }

                }




            }
            catch (Exception ex)
            {
                // As in step two, each failure uses up one count, and once MaxErrorCount reaches 0
                // the task is dropped after logging.
                if (taskInfo.Task.MaxErrorCount > 0)
                {
                    taskInfo.Task.MaxErrorCount--;
                    MQTaskService.AddTaskInfoToMQ(new List<MQTaskInfo> { taskInfo });
                }
                // The exception is logged every time, including after MaxErrorCount has reached
                // zero and the task has been dropped.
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
            if (!string.IsNullOrEmpty(NextToken))
            {
                var taskInfo = mqTaskInfo;
                // The task object is reused with its params replaced, so the requeued copy holds
                // only the token and takes the paging branch on its next run.
                taskInfo.Task.ParamsString = JsonConvert.SerializeObject(new ReportStepThreeViewData { NextToken = this.NextToken });
                this.MQTaskService.AddTaskInfoToMQ(new List<MQTaskInfo> { taskInfo });
            }
            // Step-four tasks for this page are queued whether or not more pages follow.
            AddListingReportStepFourToMQ();
        }

        /// <summary>
        /// 解析文件
        /// </summary>
        private void AddListingReportStepFourToMQ()
        {
            // Builds one step-four task per collected ReportId, each carrying a single id, and
            // sends them all in one AddTaskInfoToMQ call.
            if (this.reportIdList.Count > 0)
            {
                List<MQTaskInfo> mqTaskInfos = new List<MQTaskInfo>();
                foreach (var item in reportIdList)
                {
                    var data = new ReportStepFourViewData
                    {
                        ReportId = item
                    };
                    MQTaskInfo info = new MQTaskInfo
                    {
                        SequenceNumber = Sequence.SequenceNuber,
                        Shop = mqTaskInfo.Shop,
                        Task = new TaskInfo
                        {
                            CreateData = DateTime.Now,
                            ShopID = mqTaskInfo.Shop.ShopId,
                            IsEnable = true,
                            ParamsClassType = typeof(ReportStepFourViewData).FullName,
                            ParamsString = JsonConvert.SerializeObject(data),
                        },
                        TaskType = new TaskType
                        {
                            IsEnable = true,
                            TaskName = QueueNameConfig.LISTINGREPORTSTEPFOUR
                        }
                    };
                    mqTaskInfos.Add(info);
                }
                MQTaskService.AddTaskInfoToMQ(mqTaskInfos);
            }
        }
    }

}
