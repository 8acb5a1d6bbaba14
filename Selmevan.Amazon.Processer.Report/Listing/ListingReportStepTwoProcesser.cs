/*
 * Polls the processing status of report requests and routes each one onward. A request that is
 * _DONE_ and has a generated report id goes straight to a step-four download. One that is _DONE_
 * without a generated id goes to step three, which looks up the report by request id. Cancelled
 * and no-data requests are dropped, and any other status puts this task back on the queue to poll
 * again. Paging follows NextToken in the same way as step three, and SetMQData reads the lists and
 * token that SaveData filled.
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
    public class ListingReportStepTwoProcesser : TaskProcesserBase
    {
        public string NextToken;
        public List<string> reportRequestIdList = new List<string>();
        public List<string> reportIdList = new List<string>();

        public ListingReportStepTwoProcesser(string queueName) : base(queueName) { }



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
            // Deserialized outside the try, so malformed params end the run without logging or
            // retry.
            var paramsData = JsonConvert.DeserializeObject<ReportStepTwoViewData>(taskInfo.Task.ParamsString);
            try
            {
                List<ReportRequestInfo> reportRequestInfos = new List<ReportRequestInfo>();
                // Keeps the task from being added to the queue more than once per run.
                bool queuedAgain = false;
                // After the first page, only the token is sent, and the original ids are not used.
                if (!string.IsNullOrEmpty(paramsData.NextToken))
                {


                    GetReportRequestListByNextTokenRequest request = new GetReportRequestListByNextTokenRequest
                    {
                        MWSAuthToken = taskInfo.Shop.RefreshToken,
                        NextToken = paramsData.NextToken,
                        Merchant = taskInfo.Shop.SellerID
                    };
                    var response = MWSReportService.GetReportRequestListByNextToken(request);
                    if (response != null)
                    {
                        if (response.IsSetGetReportRequestListByNextTokenResult())
                        {

                            var getResult = response.GetReportRequestListByNextTokenResult;

                            if (getResult.IsSetNextToken())
                            {
                                NextToken = getResult.NextToken;
                            }
                            reportRequestInfos = getResult.ReportRequestInfo;
                        }
                    }
                }
                else
                {
                    // With an empty id list and no token, no call is made, reportRequestInfos
                    // stays empty, and the task ends with nothing queued.
                    if (paramsData.ReportRequestIdList.Count > 0)
                    {

                        GetReportRequestListRequest request = new GetReportRequestListRequest
                        {
                            MWSAuthToken = taskInfo.Shop.RefreshToken,
                            Merchant = taskInfo.Shop.SellerID,

                            ReportRequestIdList = new IdList
                            {
                                Id = paramsData.ReportRequestIdList,
                            }
                        };
                        var response = MWSReportService.GetReportRequestList(request);
                        if (response != null)
                        {
                            if (response.IsSetGetReportRequestListResult())
                            {

                                var getResult = response.GetReportRequestListResult;



                                if (getResult.IsSetNextToken())
                                {
                                    NextToken = getResult.NextToken;
                                }
                                reportRequestInfos = getResult.ReportRequestInfo;
                            }
                        }
                    }

                }

                // Example: three requests with statuses _DONE_ plus generated id A, _DONE_ with no
                // generated id for request R, and any other status. This run gives reportIdList
                // [A] and reportRequestIdList [R], and the task is requeued once.
                foreach (var item in reportRequestInfos)
                {
                    if (item.ReportProcessingStatus == "_CANCELLED_")
                    {
                        continue;
                    }
                    if (item.ReportProcessingStatus == "_DONE_NO_DATA_")
                    {
                        continue;
                    }
                    if (item.ReportProcessingStatus != "_DONE_")
                    {
                        // The task is queued again once, however many of its requests are
                        // unfinished, and the new copy re-checks every id.
                        if (!queuedAgain)
                        {
                            queuedAgain = true;
                            // The requeued task still holds its original params, so requests that
                            // are _DONE_ in this run are also forwarded again by that copy once it
                            // sees them done.
                            this.MQTaskService.AddTaskInfoToMQ(new List<MQTaskInfo>() { taskInfo });
                        }
                        continue;
                    }
                    // A generated id lets step four download at once; without one, the request id
                    // is handed to step three to find the report.
                    if (item.IsSetGeneratedReportId())
                    {
                        reportIdList.Add(item.GeneratedReportId);
                    }
                    else
                    {
                        reportRequestIdList.Add(item.ReportRequestId);
                    }
                }



            }
            catch (Exception ex)
            {
                // The log is written first. Then each failure lowers MaxErrorCount by one, and at
                // zero the task is no longer requeued.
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
                if (taskInfo.Task.MaxErrorCount > 0)
                {
                    taskInfo.Task.MaxErrorCount--;
                    MQTaskService.AddTaskInfoToMQ(new List<MQTaskInfo> { taskInfo });
                }
            }


        }

        protected override void SetMQData()
        {
            if (!string.IsNullOrEmpty(NextToken))
            {
                var taskInfo = mqTaskInfo;
                // The same task object is requeued holding only the token, so its
                // ReportRequestIdList is dropped and its next run takes the paging branch.
                taskInfo.Task.ParamsString = JsonConvert.SerializeObject(new ReportStepTwoViewData { NextToken = this.NextToken });
                this.MQTaskService.AddTaskInfoToMQ(new List<MQTaskInfo> { taskInfo });
            }
            // Both lists may be filled in the same run, and each one is sent to its own step.
            if (reportIdList != null && reportIdList.Count > 0)
            {
                AddListingReportStepFourToMQ();
            }
            if (reportRequestIdList != null && reportRequestIdList.Count > 0)
            {
                AddListingReportStepThreeToMQ();
            }
        }




        /// <summary>
        /// Sends one step-three task carrying every request id that finished without a generated
        /// report id. NextToken is left empty so step three queries by these ids.
        /// </summary>
        private void AddListingReportStepThreeToMQ()
        {
            List<MQTaskInfo> mqTaskInfos = new List<MQTaskInfo>();
            var data = new ReportStepThreeViewData
            {
                ReportRequestIdList = this.reportRequestIdList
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
                    ParamsClassType = typeof(ReportStepThreeViewData).FullName,
                    ParamsString = JsonConvert.SerializeObject(data),
                },
                TaskType = new TaskType
                {
                    IsEnable = true,
                    TaskName = QueueNameConfig.LISTINGREPORTSTEPTHREE
                }
            };
            mqTaskInfos.Add(info);
            MQTaskService.AddTaskInfoToMQ(mqTaskInfos);
        }

        /// <summary>
        /// 解析文件
        /// </summary>
        private void AddListingReportStepFourToMQ()
        {
            // One step-four task is created per report id, and all of them are sent in a single
            // call.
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
