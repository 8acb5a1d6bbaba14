/*
 * Runs step three of the Listing report flow on each Quartz firing. Each run creates a
 * ListingReportStepThreeProcesser for the queue named by QueueNameConfig.LISTINGREPORTSTEPTHREE
 * and calls Process inside a thread-pool task that is started before it is returned. Exceptions
 * are caught and logged at Info level, so Quartz gets a task that completes without a fault.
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
    /// 获取Listing报告详情(步骤三)
    /// </summary>
    public class ListingReportStepThreeProcesserJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("ListingReportStepThreeProcesserJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            System.Threading.Tasks.Task res = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在从队列获取Listing报告--步骤三数据");
                    // The processer is held as TaskProcesserBase, so this job relies only on a
                    // constructor taking the queue name and on Process. The queue it works on is
                    // chosen solely by QueueNameConfig.LISTINGREPORTSTEPTHREE.
                    TaskProcesserBase taskProcesserBase = new ListingReportStepThreeProcesser(QueueNameConfig.LISTINGREPORTSTEPTHREE);
                    taskProcesserBase.Process();
                    logger.Info("成功从队列获取Listing报告--步骤三数据");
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
