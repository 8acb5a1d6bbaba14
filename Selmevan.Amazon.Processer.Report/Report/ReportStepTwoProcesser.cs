/*
 * Checks the status of one requested report and, when it is done, queues a task on the
 * REPORTSTEPFOUR queue to fetch its document. SaveData deserializes the task's GetReportViewData
 * into an instance field, requests the report with a fresh access token and acts on
 * processingStatus. A queued or in-progress report puts the task back on the queue, and a finished
 * one adds its document id and times to instance state. A cancelled or fatal one is dropped with
 * nothing stored or queued. SetMQData builds one follow-up task per collected document id from
 * that state, and any exception requeues the task and writes an operations log.
 */
using Newtonsoft.Json;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.AmazonApi.Report;
using Selmevan.Amazon.Service.RespApi;
using Selmevan.Amazon.Task.ProcesserBase;
using System;
using System.Collections.Generic;

namespace Selmevan.Amazon.Processer.Report.Report
{
    /// <summary>
    /// 报告第二步
    /// </summary>
    public class ReportStepTwoProcesser : TaskProcesserBase
    {
        /// <summary>
        /// Document ids gathered from DONE responses; each becomes one step-four task.
        /// </summary>
        private List<string> reportDocumentIdList = new List<string>();

        /// <summary>
        /// Current task's parameters; SetMQData copies its endpoint, region, type, Guid and dates
        /// into every follow-up task.
        /// </summary>
        private GetReportViewData getReportViewData = new GetReportViewData();
        public ReportStepTwoProcesser(string queueName) : base(queueName)
        {
        }

        protected override void SaveData()
        {
            if (mqTaskInfo != null)
            {
                if (string.IsNullOrEmpty(mqTaskInfo.Task.ParamsString))
                    return;
                var requestEntity = JsonConvert.DeserializeObject<GetReportViewData>(mqTaskInfo.Task.ParamsString);
                // Set before the try, so the DONE branch writes its dates onto the same object
                // that SetMQData reads.
                getReportViewData = requestEntity;
                try
                {
                    if (!string.IsNullOrEmpty(requestEntity.reportId))
                    {
                        AmazonAccessTokenService amazonAccessTokenService = new AmazonAccessTokenService();
                        string accessToken = amazonAccessTokenService.GetAccessToken(mqTaskInfo.Shop.ShopName, mqTaskInfo.Shop.SellerID);
                        AmazonReportApiService amazonReportApiService = new AmazonReportApiService();
                        var resp = amazonReportApiService.GetReport(new GetReportRequest()
                        {
                            EndpointUrl = requestEntity.EndpointUrl,
                            AccessToken= accessToken,
                            Region = requestEntity.Region,
                            reportId = requestEntity.reportId,
                        });
                        // CANCELLED and FATAL end the chain here: no record is written and the
                        // task is not requeued.
                        if (resp.processingStatus== ProcessingStatusEnum.CANCELLED ||
                            resp.processingStatus== ProcessingStatusEnum.FATAL)
                        {

                        }
                        else if(resp.processingStatus== ProcessingStatusEnum.IN_PROGRESS|| resp.processingStatus== ProcessingStatusEnum.IN_QUEUE)
                        {
                            // The unchanged task goes back on the queue, so the status is checked
                            // again when it is next taken.
                            this.MQTaskService.AddTaskInfoToMQ(new List<MQTaskInfo>() { mqTaskInfo });
                        }
                        else if (resp.processingStatus == ProcessingStatusEnum.DONE)
                        {
                           // Only DONE yields a document id; the creation and end times from the
                           // response are converted and kept for the next step.
                           reportDocumentIdList.Add(resp.reportDocumentId);
                           getReportViewData.SubmitDate = Convert.ToDateTime(resp.createdTime);
                           getReportViewData.CompleteDate = Convert.ToDateTime(resp.processingEndTime);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception requeues the task first and then logs the message and stack
                    // trace as type 5.
                    this.MQTaskService.AddTaskInfoToMQ(new List<MQTaskInfo>() { mqTaskInfo });  
                   
                    OperationsLogs logs = new OperationsLogs()
                    {
                        Content = ex.Message+ex.StackTrace,
                        CreateTime=DateTime.Now,
                        ShopName= mqTaskInfo.Shop.ShopName,
                        Type=5,
                        TaskName= mqTaskInfo.TaskType.TaskName,
                        TaskParam= mqTaskInfo.Task.ParamsString
                    };
                    this.DatabaseLogService.Save(logs);
                }               

            }
        }

        protected override void SetMQData()
        {
            // Without a DONE response the list is empty and nothing is queued.
            if (reportDocumentIdList!=null && reportDocumentIdList.Count>0)
            {
                var taskList = new List<MQTaskInfo>();
                foreach (var reportDocumentId in reportDocumentIdList)
                {
                    // Each document id gets its own parameter object, while the rest is shared
                    // from the single request.
                    var viewData = new GetReportDocumentViewData()
                    {
                        EndpointUrl = getReportViewData.EndpointUrl,
                        Region = getReportViewData.Region,
                        reportDocumentId = reportDocumentId,
                        ReportType= getReportViewData.ReportType,
                        Guid = getReportViewData.Guid,
                        SubmitDate = getReportViewData.SubmitDate,
                        CompleteDate = getReportViewData.CompleteDate,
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
                            ParamsClassType = "Selmevan.Amazon.Entity.GetReportDocumentViewData",
                            ParamsString = JsonConvert.SerializeObject(viewData)
                        },
                        TaskType = new TaskType()
                        {
                            IsEnable = true,
                            TaskName = AppsettingsHelper.QueueNameConfig.REPORTSTEPFOUR
                        }
                    };
                    taskList.Add(mqTask);
                }
                // All follow-up tasks are sent in one call after the loop.
                this.MQTaskService.AddTaskInfoToMQ(taskList);
            }
        }
    }
}
