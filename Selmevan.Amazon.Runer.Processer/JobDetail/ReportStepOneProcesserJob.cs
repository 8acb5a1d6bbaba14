/*
 * Runs step one of the report flow on each Quartz firing. A new ReportStepOneProcesser is built
 * for the queue named by QueueNameConfig.REPORTSTEPONE and its Process method runs inside a
 * thread-pool task that is started before it is returned. Any failure is caught and logged rather
 * than passed to Quartz.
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
    /// 获取报告详情(步骤一)
    /// </summary>
    public class ReportStepOneProcesserJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("ReportStepOneProcesserJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            System.Threading.Tasks.Task res = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在从队列获取报告--步骤一数据");
                    TaskProcesserBase taskProcesserBase = new ReportStepOneProcesser(QueueNameConfig.REPORTSTEPONE);
                    taskProcesserBase.Process();
                    logger.Info("成功从队列获取报告--步骤一数据");
                }
                catch (Exception e)
                {
                    // The context captured by the lambda supplies the job key name, so the log
                    // ties the failure to the firing that started this task.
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
