/*
 * Runs step four of the report flow on each Quartz firing. Each run builds a
 * ReportStepFourProcesser for the queue named by QueueNameConfig.REPORTSTEPFOUR and calls Process
 * inside a thread-pool task that is started before it is returned. Exceptions are caught and
 * logged, so Quartz receives a task that completes normally.
 */
using AppsettingsHelper;
using NLog;
using Quartz;
using Selmevan.Amazon.Processer.Report.Report;
using Selmevan.Amazon.Task.ProcesserBase;
using System;
using System.Threading.Tasks;

namespace Selmevan.Amazon.Runer.Processer.JobDetail
{
    /// <summary>
    /// 获取报告详情(步骤四)
    /// </summary>
    public class ReportStepFourProcesserJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("ReportStepFourProcesserJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            System.Threading.Tasks.Task res = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在从队列获取报告--步骤四数据");
                    // Only the queue name from QueueNameConfig.REPORTSTEPFOUR is passed in, so
                    // this is the one setting that ties this job to its queue.
                    TaskProcesserBase taskProcesserBase = new ReportStepFourProcesser(QueueNameConfig.REPORTSTEPFOUR);
                    taskProcesserBase.Process();
                    logger.Info("成功从队列获取报告--步骤四数据");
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
