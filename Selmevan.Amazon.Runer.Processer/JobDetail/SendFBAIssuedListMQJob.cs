/*
 * On each Quartz firing, calls FBAIntegrationStockService.SendFBAIssuedListMQ inside a started
 * thread-pool task, but only when SystemConfig.IsMultithreading holds a non-empty string. Failures
 * in that call are caught and logged with the job key name and up to one inner exception. The task
 * returned to Quartz completes in every case.
 */
using AppsettingsHelper;
using NLog;
using Quartz;
using Selmevan.Amazon.Services.Processer;
using System;
using System.Threading.Tasks;

namespace Selmevan.Amazon.Runer.Processer.JobDetail
{
    public class SendFBAIssuedListMQJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("SendFBAIssuedListMQJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            System.Threading.Tasks.Task res = new System.Threading.Tasks.Task(() =>
            {
                // When the setting is null or empty, the task does nothing and completes at once.
                // Any non-empty value lets the send run, so a value such as "false" still enables
                // it.
                if (!string.IsNullOrEmpty(SystemConfig.IsMultithreading))
                {
                    try
                    {
                        logger.Info("正在从队列获取数据");
                        FBAIntegrationStockService fBAIntegrationStockService = new FBAIntegrationStockService();
                        fBAIntegrationStockService.SendFBAIssuedListMQ();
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
