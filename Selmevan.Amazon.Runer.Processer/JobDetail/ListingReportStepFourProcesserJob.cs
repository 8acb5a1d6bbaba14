/*
 * Runs step four of the Listing report flow on each Quartz firing. Each run builds a new
 * ListingReportStepFourProcesser for the queue named by QueueNameConfig.LISTINGREPORTSTEPFOUR and
 * calls its Process method inside a task started on the thread pool. Any exception is caught and
 * logged, so the task handed back to Quartz completes normally even when the step fails.
 */
using AppsettingsHelper;
using NLog;
using Quartz;
using Selmevan.Amazon.Processer.Report.Listing;
using Selmevan.Amazon.Task.ProcesserBase;
using System;
using System.Threading.Tasks;

namespace Selmevan.Amazon.Runer.Processer.JobDetail
{
    /// <summary>
    /// 获取Listing报告详情(步骤四)
    /// </summary>
    public class ListingReportStepFourProcesserJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("ListingReportStepFourProcesserJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            System.Threading.Tasks.Task res = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在从队列获取Listing报告--步骤四数据");
                    TaskProcesserBase taskProcesserBase = new ListingReportStepFourProcesser(QueueNameConfig.LISTINGREPORTSTEPFOUR);
                    taskProcesserBase.Process();
                    logger.Info("成功从队列获取Listing报告--步骤四数据");
                }
                catch (Exception e)
                {
                    logger.Info("名称:" + context.JobDetail.Key.Name + "的Job执行出现异常!");
                    logger.Info(e.Message);
                    logger.Info(e.StackTrace);
                    if (e.InnerException != null)
                    {
                        logger.Info(e.InnerException.Message);
                        logger.Info(e.InnerException.StackTrace);
                    }
                }
            });
            // The task is created unstarted, so without this Start call the returned task would
            // never run or finish.
            res.Start();
            return res;
        }
    }
}
