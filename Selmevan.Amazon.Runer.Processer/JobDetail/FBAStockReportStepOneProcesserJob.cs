/*
 * Quartz job that runs FBAStockReportStepOneProcesser.Process once per firing, inside a task it
 * starts and returns to Quartz. Its queue is QueueNameConfig.FBASTOCKREPORTSTEPONE, separate from
 * the queues of the step two and step four jobs.
 */
using AppsettingsHelper;
using Selmevan.Amazon.Processer.Report;
using NLog;
using System;
using Quartz;

namespace Selmevan.Amazon.Runer.Processer.JobDetail
{
    public class FBAStockReportStepOneProcesserJob : IJob
    {
        private readonly ILogger logger = LogManager.GetLogger("FBAStockReportStepOneProcesserJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            var task = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在从队列获取FBA库存报告--步骤一数据");
                    // A new processer is made for every firing, so nothing is reused between runs.
                    var processer = new FBAStockReportStepOneProcesser(QueueNameConfig.FBASTOCKREPORTSTEPONE);
                    
                    processer.Process();
                    logger.Info("成功从队列获取FBA库存报告--步骤一数据");
                }
                catch (Exception ex)
                {
                    // Failures are written with the job name, message, stack and inner exception,
                    // and nothing is rethrown to Quartz.
                    logger.Info("名称:" + context.JobDetail.Key.Name + "的Job执行出现异常!");
                    logger.Info(ex.Message);
                    logger.Info(ex.StackTrace);
                    if (ex.InnerException != null)
                    {
                        logger.Info(ex.InnerException.Message);
                        logger.Info(ex.InnerException.StackTrace);
                    }
                }
            });
            task.Start();
            return task;
        }
    }
}
