/*
 * Quartz job that calls FBAIntegrationStockService.AddFBAIntegrationStock each time it fires,
 * inside a task it starts and returns to Quartz. Nothing runs when SystemConfig.IsMultithreading
 * is null or empty.
 */
using AppsettingsHelper;
using NLog;
using Quartz;
using Selmevan.Amazon.Services.Processer;
using System;

namespace Selmevan.Amazon.Runer.Processer.JobDetail
{
    public class CreateFBAIntegrationStockJob : IJob
    {
        private readonly ILogger logger = LogManager.GetLogger("CreateFBAIntegrationStockJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            var task = new System.Threading.Tasks.Task(() =>
            {
                if (!string.IsNullOrEmpty(SystemConfig.IsMultithreading))
                {
                    try
                    {
                        logger.Info("正在从队列获取数据");
                        // A fresh service is created on every firing rather than kept on the job
                        // instance.
                        FBAIntegrationStockService service = new FBAIntegrationStockService();
                        service.AddFBAIntegrationStock();
                        logger.Info("成功从队列获取数据");
                    }
                    catch (Exception ex)
                    {
                        // The catch writes the job name, message, stack and any inner exception at
                        // Info level, then a closing line. Nothing is rethrown, so the returned
                        // task completes rather than faulting.
                        logger.Info("名称:" + context.JobDetail.Key.Name + "的Job执行出现异常!");
                        logger.Info(ex.Message);
                        logger.Info(ex.StackTrace);
                        if (ex.InnerException != null)
                        {
                            logger.Info(ex.InnerException.Message);
                            logger.Info(ex.InnerException.StackTrace);
                        }
                        logger.Info("已将异常成功记录到数据库");
                    }
                }
            });
            task.Start();
            return task;
        }
    }
}
