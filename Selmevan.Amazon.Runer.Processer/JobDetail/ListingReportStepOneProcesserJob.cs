/*
 * Runs step one of the Listing report flow on each Quartz firing. A new
 * ListingReportStepOneProcesser is built for the queue named by
 * QueueNameConfig.LISTINGREPORTSTEPONE, and its Process method runs inside a thread-pool task that
 * is started before it is returned. Failures stay inside that task, where they are logged rather
 * than rethrown.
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
    /// 获取Listing报告详情(步骤一)
    /// </summary>
    public class ListingReportStepOneProcesserJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("ListingReportStepOneProcesserJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            System.Threading.Tasks.Task res = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在从队列获取Listing报告--步骤一数据");
                    TaskProcesserBase taskProcesserBase = new ListingReportStepOneProcesser(QueueNameConfig.LISTINGREPORTSTEPONE);
                    taskProcesserBase.Process();
                    logger.Info("成功从队列获取Listing报告--步骤一数据");
                }
                catch (Exception e)
                {
                    // Logs the job key name, the message and stack trace, and one level of inner
                    // exception; deeper inner exceptions are not written, and the task still ends
                    // as completed.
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
