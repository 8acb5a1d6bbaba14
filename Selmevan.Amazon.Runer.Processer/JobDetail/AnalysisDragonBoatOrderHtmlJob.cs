/*
 * Quartz job that runs AnalysisDragonBoatOrderHtmlProcesser.Process once per firing, inside a task
 * it starts and returns to Quartz. The processer is bound to the QueueNameConfig.PLANORDER queue.
 */
using AppsettingsHelper;
using Selmevan.Amazon.Processer.AnalysisDragonBoatOrderHtml;
using NLog;
using Quartz;

namespace Selmevan.Amazon.Runer.Processer.JobDetail
{
    internal class AnalysisDragonBoatOrderHtmlJob : IJob
    {
        private readonly ILogger logger = LogManager.GetLogger("AnalysisDragonBoatOrderHtmlJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            var task = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在从队列获取龙舟计单html内容--开始解析");
                    // The second constructor argument is a fixed string passed as written. A new
                    // processer is built on each firing, so nothing carries over between runs
                    // through this job.
                    var processer = new AnalysisDragonBoatOrderHtmlProcesser(QueueNameConfig.PLANORDER, "LongZhou");
                    processer.Process();
                    logger.Info("成功从队列获取龙舟计单html内容--解析成功");
                }
                catch (System.Exception ex)
                {
                    // Any failure is logged with the job name, message, stack and inner exception,
                    // and the returned task still completes normally.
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
