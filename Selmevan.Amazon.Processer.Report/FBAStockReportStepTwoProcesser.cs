/*
 * Checks the status of the Amazon report named in a queued task's JSON parameters and, once the
 * report is done, queues one follow-up task per report document to the FBASTOCKREPORTSTEPFOUR
 * queue. SaveData deserializes the GetReportViewData, fetches an access token and branches on
 * processingStatus. A cancelled or fatal report is stored as a failed request record, a queued or
 * in-progress report puts the task back on the queue, and a done report has its document id and
 * times kept in instance fields. SetMQData reads those fields to build the next tasks, so it sends
 * something only when SaveData has seen DONE.
 */
using CsvHelper;
using Newtonsoft.Json;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.AmazonApi;
using Selmevan.Amazon.Entity.AmazonApi.Report;
using Selmevan.Amazon.Entity.Report;
using Selmevan.Amazon.Service.RespApi;
using Selmevan.Amazon.Services.Processer;
using Selmevan.Amazon.Task.ProcesserBase;
using System;
using System.Collections.Generic;

namespace Selmevan.Amazon.Processer.Report
{
    /// <summary>
    /// FBA仓储报告
    /// </summary>
    public class FBAStockReportStepTwoProcesser : TaskProcesserBase
    {
        /// <summary>
        /// Document ids of finished reports collected by SaveData; SetMQData turns each one into a
        /// step-four task.
        /// </summary>
        private List<string> reportDocumentIdList = new List<string>();

        /// <summary>
        /// Parameters of the task being handled; SetMQData copies the endpoint, region, report
        /// type, Guid and both dates from it into every follow-up task.
        /// </summary>
        private GetReportViewData getReportViewData = new GetReportViewData();

        public FBAStockReportStepTwoProcesser(string queueName) : base(queueName)
        {
        }

        protected override void SaveData()
        {
            if (mqTaskInfo!=null)
            {
                // With no task, or with empty parameters, nothing is requested, logged or
                // requeued.
                if (string.IsNullOrEmpty(mqTaskInfo.Task.ParamsString))
                    return;
                var requestEntity = JsonConvert.DeserializeObject<GetReportViewData>(mqTaskInfo.Task.ParamsString);
                // Assigned before the try, so the failure record and SetMQData use this task's
                // report type and Guid, and the DONE branch sets its dates on this same object.
                getReportViewData = requestEntity;
                try
                {
                    if (!string.IsNullOrEmpty(requestEntity.reportId))
                    {
                        AmazonAccessTokenService amazonAccessTokenService = new AmazonAccessTokenService();
                        // The token is looked up per shop by name and seller id, and every API
                        // call in this task uses it.
                        string accessToken = amazonAccessTokenService.GetAccessToken(mqTaskInfo.Shop.ShopName, mqTaskInfo.Shop.SellerID);
                        AmazonReportApiService amazonReportApiService = new AmazonReportApiService();
                        var resp = amazonReportApiService.GetReport(new GetReportRequest()
                        {
                            EndpointUrl = requestEntity.EndpointUrl,
                            AccessToken = accessToken,
                            Region = requestEntity.Region,
                            reportId = requestEntity.reportId,
                        });
                        // A report that ended CANCELLED or FATAL is not polled again; it is saved
                        // as a request record with Status false, and its creation and end times
                        // are converted from the response.
                        if (resp.processingStatus == ProcessingStatusEnum.CANCELLED ||
                            resp.processingStatus == ProcessingStatusEnum.FATAL)
                        {
                            //保存任务状态到数据库
                            FBAReportRequestRecordService fBAReportRequestRecordService = new FBAReportRequestRecordService();
                            fBAReportRequestRecordService.AddFBAReportRequestRecord(new FBAReportRequestRecord()
                            {
                                ShopName = mqTaskInfo.Shop.ShopName,
                                FBAReportType = getReportViewData.ReportType,
                                Guid = requestEntity.Guid,
                                SubmitDate = Convert.ToDateTime(resp.createdTime),
                                CompleteDate = Convert.ToDateTime(resp.processingEndTime),
                                Status = false
                            });
                        }
                        else if (resp.processingStatus == ProcessingStatusEnum.IN_PROGRESS || resp.processingStatus == ProcessingStatusEnum.IN_QUEUE)
                        {
                            // Re-adds the same task unchanged, so the status is checked again when
                            // the queue hands it out. No wait is added here, so a report that
                            // stays in these states keeps cycling through the queue.
                            this.MQTaskService.AddTaskInfoToMQ(new List<MQTaskInfo>() { mqTaskInfo });
                        }
                        else if (resp.processingStatus == ProcessingStatusEnum.DONE)
                        {
                           // Only DONE reaches the document id; any status not named in these
                           // branches adds nothing, and SetMQData then queues nothing for it.
                           reportDocumentIdList.Add(resp.reportDocumentId);
                           getReportViewData.SubmitDate = Convert.ToDateTime(resp.createdTime);
                           getReportViewData.CompleteDate = Convert.ToDateTime(resp.processingEndTime);
                        }
                    }
                }
                catch (Exception ex)
                {   
                  // Any exception, whether from the token lookup, the API call or the record save,
                  // requeues the task and logs the message and stack trace as type 5 under the
                  // shop and task name.
                  this.MQTaskService.AddTaskInfoToMQ(new List<MQTaskInfo>() { mqTaskInfo });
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
        }

        protected override void SetMQData()
        {
          // An empty list means no DONE report was seen, so no task is sent.
          if (reportDocumentIdList!=null&& reportDocumentIdList.Count>0)
          {
             var taskList = new List<MQTaskInfo>();
               foreach (var reportDocumentId in reportDocumentIdList)
               {
                   // Each document gets its own parameters, while the type, Guid and dates come
                   // from the single request held in getReportViewData.
                   var viewData = new GetReportDocumentViewData()
                   {
                       EndpointUrl = getReportViewData.EndpointUrl,
                       Region = getReportViewData.Region,
                       reportDocumentId = reportDocumentId,
                       ReportType = getReportViewData.ReportType,
                       Guid = getReportViewData.Guid,
                       SubmitDate = getReportViewData.SubmitDate,
                       CompleteDate = getReportViewData.CompleteDate,
                   };
                   // The new task keeps the original shop and takes a sequence number from
                   // settings; ParamsClassType names the type that ParamsString was serialized
                   // from.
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
                            TaskName = AppsettingsHelper.QueueNameConfig.FBASTOCKREPORTSTEPFOUR
                        }
                    };
                    taskList.Add(mqTask);  
               }
               
               
               // All follow-up tasks are sent together in one call after the loop.
               this.MQTaskService.AddTaskInfoToMQ(taskList);
          }
        }
    }
}
