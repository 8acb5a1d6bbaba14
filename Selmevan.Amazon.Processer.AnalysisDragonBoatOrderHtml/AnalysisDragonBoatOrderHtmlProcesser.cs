/*
 * Merges every batch of order HTML records collected in mqTaskInfo into one list and passes it to
 * AnalysisDragonBoatOrderHtmlService in a single call, logging and rethrowing any failure.
 */
using NLog;
using Selmevan.Amazon.Entity.DragonBoat;
using Selmevan.Amazon.Services.Processer;
using Selmevan.Amazon.Task.ProcesserBase;
using System;
using System.Collections.Generic;

namespace Selmevan.Amazon.Processer.AnalysisDragonBoatOrderHtml
{
    public class AnalysisDragonBoatOrderHtmlProcesser : TaskProcesserBatchBase<List<DragonBoatOrderHtml>>
    {
        private ILogger logger = LogManager.GetLogger("AnalysisDragonBoatOrderHtmlProcesser");

        public AnalysisDragonBoatOrderHtmlProcesser(string queueName, string virtualHost) : base(queueName, virtualHost)
        {
        }
        protected override void SaveData()
        {
            // Does nothing when no batches were collected, so the service is not called in that
            // case.
            if (this.mqTaskInfo != null && this.mqTaskInfo.Count > 0)
            {
                List<DragonBoatOrderHtml> result = new List<DragonBoatOrderHtml>();
                // Flattens the batches, for example two messages holding 3 and 2 orders become one
                // list of 5.
                foreach (List<DragonBoatOrderHtml> taskInfo in this.mqTaskInfo)
                {
                    result.AddRange(taskInfo);
                }
                try
                {
                    // A new service instance is created on each save.
                    var analysisDragonBoatOrderHtmlService = new AnalysisDragonBoatOrderHtmlService();
                    analysisDragonBoatOrderHtmlService.AnalysisDragonBoatOrderHtml(result);
                }
                catch (Exception ex)
                {
                    logger.Info("解析龙舟计划单出现错误,错误信息：" + ex.Message);
                    // The new exception carries only the message text, not the original exception.
                    throw new Exception(ex.Message);
                }
            }
        }
    }
}
