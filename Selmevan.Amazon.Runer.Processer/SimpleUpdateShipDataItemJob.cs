/*
 * Quartz job that calls UpdateShipDataItem.Publish each time it fires, inside a task it starts and
 * returns to Quartz. Publishing is gated on the Servers:DelDatabaseLog setting.
 */
using AppsettingsHelper;
using NLog;
using Quartz;
using Selmevan.Amazon.Publishers;

namespace Selmevan.Amazon.Runer.Processer
{
    public class SimpleUpdateShipDataItemJob : IJob
    {
        private readonly ILogger logger = LogManager.GetLogger("SimpleUpdateShipDataItemJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            var task = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在从队列获取Listing报告--步骤三数据");
                    // When Servers:DelDatabaseLog is missing or empty, Publish is skipped, but
                    // both log lines around this block are still written.
                    if (!string.IsNullOrEmpty(Appsettings.Instance.GetByKey("Servers:DelDatabaseLog")))
                    {
                        var publisher = new UpdateShipDataItem();
                        publisher.Publish();
                    }
                    logger.Info("成功从队列获取Listing报告--步骤三数据");
                }
                catch (System.Exception ex)
                {
                    // The job name, message, stack and any inner exception are logged, and the
                    // task completes without faulting.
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
