/*
 * Runs step two of the report flow on each Quartz firing. Each run creates a
 * ReportStepTwoProcesser for the queue named by QueueNameConfig.REPORTSTEPTWO and calls Process
 * inside a thread-pool task that is started before it is returned. Exceptions are caught and
 * logged at Info level, so the returned task completes either way.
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
    /// 获取报告详情(步骤二)
    /// </summary>
    public class ReportStepTwoProcesserJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("ReportStepTwoProcesserJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            System.Threading.Tasks.Task res = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在从队列获取报告--步骤二数据");
                    TaskProcesserBase taskProcesserBase = new ReportStepTwoProcesser(QueueNameConfig.REPORTSTEPTWO);
                    taskProcesserBase.Process();
                    logger.Info("成功从队列获取报告--步骤二数据");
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
            // Starting here runs the body on the thread pool; Execute returns right away with the
            // running task rather than waiting for Process to finish.
            res.Start();
            return res;
        }
    }
}
