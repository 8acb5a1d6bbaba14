/*
 * Runs step two of the Listing report flow on each Quartz firing. A new
 * ListingReportStepTwoProcesser is built for the queue named by
 * QueueNameConfig.LISTINGREPORTSTEPTWO and its Process method runs inside a thread-pool task that
 * is started before it is returned. Any exception is caught and logged, so the returned task
 * completes either way.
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
    /// 获取Listing报告详情(步骤二)
    /// </summary>
    public class ListingReportStepTwoProcesserJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("ListingReportStepTwoProcesserJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            System.Threading.Tasks.Task res = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在从队列获取Listing报告--步骤二数据");
                    TaskProcesserBase taskProcesserBase = new ListingReportStepTwoProcesser(QueueNameConfig.LISTINGREPORTSTEPTWO);
                    taskProcesserBase.Process();
                    // This success line is written only when Process returns without throwing;
                    // otherwise the catch below logs the failure, so each run leaves one of the
                    // two outcomes in the log.
                    logger.Info("成功从队列获取Listing报告--步骤二数据");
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
            res.Start();
            return res;
        }
    }
}
