/*
 * On each Quartz firing, calls FBAIntegrationStockService.SendFBAStockMQ inside a thread-pool task
 * that is started and returned. The call is skipped when SystemConfig.IsMultithreading is null or
 * empty. Exceptions are caught and logged with the job key name, so the scheduler receives a task
 * that completes normally.
 */
using AppsettingsHelper;
using NLog;
using Quartz;
using Selmevan.Amazon.Services.Processer;
using System;
using System.Threading.Tasks;

namespace Selmevan.Amazon.Runer.Processer.JobDetail
{
    public class SendFBAStockMQProcesserJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("SendFBAStockMQProcesserJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            System.Threading.Tasks.Task res = new System.Threading.Tasks.Task(() =>
            {
                // The send runs only when SystemConfig.IsMultithreading is non-empty; a null or
                // empty setting makes the started task complete at once with no work and no log
                // output.
                if (!string.IsNullOrEmpty(SystemConfig.IsMultithreading))
                {
                    try
                    {
                        logger.Info("正在从队列获取数据");
                        // A new FBAIntegrationStockService is created on each enabled run, so this
                        // job carries no service state from one firing to the next.
                        FBAIntegrationStockService fBAIntegrationStockService = new FBAIntegrationStockService();
                        fBAIntegrationStockService.SendFBAStockMQ();
                        logger.Info("成功从队列获取数据");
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
                        logger.Info("已将异常成功记录到数据库");
                    }
                }
            });
            res.Start();
            return res;
        }
    }
}
