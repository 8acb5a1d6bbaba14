/*
 * Quartz job that runs SimpleProcesserSettlementReportInfo.Process once per firing, inside a task
 * it starts and returns to Quartz. The processer is bound to QueueNameConfig.SETTLEMENTREPORTINFO.
 */
using AppsettingsHelper;
using Selmevan.Amazon.Processer.SettlementReport;
using NLog;
using Quartz;

namespace Selmevan.Amazon.Runer.Processer
{
    public class SimpleProcesserSettlementReportInfoJob:IJob
    {
        /// <summary>
        /// The logger name is "SettlementReportInfoJob" without the class name's prefix; NLog rules
        /// must match that name.
        /// </summary>
        private readonly ILogger logger = LogManager.GetLogger("SettlementReportInfoJob");
        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            var task = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在从队列获取结算报告信息");
                    var processer = new SimpleProcesserSettlementReportInfo( QueueNameConfig.SETTLEMENTREPORTINFO);
                    processer.Process();
                    logger.Info("成功从队列获取结算报告信息");
                }
                catch (System.Exception ex)
                {
                    // The job name, message, stack and any inner exception are logged at Info
                    // level, and nothing is rethrown.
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
