/*
 * Processes queued shipment-item tasks through the TaskProcesserBase hooks SaveData and SetMQData,
 * both of which read the inherited mqTaskInfo. SaveData returns early when the task carries no
 * parameter string. If its body throws, the same task is put back on the queue under "/", and the
 * error is written both to the NLog logger and to the database log. SetMQData queues a follow-up
 * task only when NextToken has been set, and that task carries the token as its new parameters.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NLog;
using Selmevan.Amazon.Entity;
using Newtonsoft.Json;
using Selmevan.Amazon.Task.ProcesserBase;
using Selmevan.Amazon.Entity.RequestData;
using Selmevan.Amazon.Entity.ViewData;
using Selmevan.Amazon.Services.Processer;

namespace Selmevan.Amazon.Processers.ShipmentDataDetail
{
    public class SimpleUpdateShipDataItem: TaskProcesserBase
    {
        ILogger logger = null;
        /// <summary>
        /// Public so a caller can set it; when it is left null or empty, SetMQData queues nothing.
        /// </summary>
        public string NextToken;
        #region 构造函数
        public SimpleUpdateShipDataItem(String queueName) : base(queueName)
        {
            logger = NLog.LogManager.GetLogger("SimpleUpdateShipDataItem");
        }
        #endregion

        protected override void SaveData()
        {
            try
            {
                if (mqTaskInfo != null)
                {
                    if (string.IsNullOrEmpty(this.mqTaskInfo.Task.ParamsString))
                        return;


                    ProcesserTaskTypeViewData taskData = JsonConvert.DeserializeObject<ProcesserTaskTypeViewData>(this.mqTaskInfo.Task.ParamsString);
                    ShipmentDataService shipmentService = new ShipmentDataService();

                    
                }
            }
            catch (Exception ex)
            {
                // Requeuing comes before logging, so the task is resubmitted even if one of the
                // logging calls that follow throws.
                MQTaskService.AddTaskInfoToMQ(new List<MQTaskInfo>() { mqTaskInfo },"/");
                logger.Error(ex.Message + ex.StackTrace);
                OperationsLogs log = new OperationsLogs()
                {
                    Content = ex.Message + ex.StackTrace,
                    CreateTime = DateTime.Now,
                    ShopName = this.mqTaskInfo.Shop.ShopName,
                    Type = 5,
                    TaskName = mqTaskInfo.TaskType.TaskName,
                    TaskParam = this.mqTaskInfo.Task.ParamsString
                };
                DatabaseLogService.Save(log);
            }


        }

        protected override void SetMQData()
        {
            if(!string.IsNullOrEmpty(NextToken))
            {
                MQTaskInfo mqInfo = mqTaskInfo;
                // The old parameters are overwritten, so the follow-up task carries only
                // NextToken.
                mqInfo.Task.ParamsString = JsonConvert.SerializeObject(new ShopInfoDetailViewData
                {
                    NextToken = NextToken
                });

                MQTaskService.AddTaskInfoToMQ(new List<MQTaskInfo>() { mqInfo },"/");
            }

           
        }


    }
}
