/*
 * Quartz job that has AmazonReportApiService refresh its configurations each time it fires, inside
 * a task it starts and returns to Quartz. When SystemConfig.IsMultithreading is null or empty, the
 * task does nothing and completes at once.
 */
using AppsettingsHelper;
using NLog;
using Quartz;
using Selmevan.Amazon.Service.RespApi;
using System;

namespace Selmevan.Amazon.Runer.Processer.JobDetail
{
    public class AmazonConfigRefreshJob : IJob
    {
        private readonly ILogger logger = LogManager.GetLogger("AmazonConfigRefreshJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            var task = new System.Threading.Tasks.Task(() =>
            {
                if (!string.IsNullOrEmpty(SystemConfig.IsMultithreading))
                {
                    try
                    {
                        logger.Info("正在执行店铺授权信息更新");
                        // A new service is built on every firing, so this job keeps no state
                        // between runs.
                        var service = new AmazonReportApiService();
                        service.RefreshConfigs();
                        logger.Info("店铺授权信息更新完成");
                    }
                    catch (Exception ex)
                    {
                        // Exceptions do not reach Quartz. They are logged with the job name,
                        // message, stack trace and any inner exception, and the task ends
                        // normally.
                        logger.Info("名称:" + context.JobDetail.Key.Name + "的Job执行出现异常!");
                        logger.Info(ex.Message);
                        logger.Info(ex.StackTrace);
                        if (ex.InnerException != null)
                        {
                            logger.Info(ex.InnerException.Message);
                            logger.Info(ex.InnerException.StackTrace);
                        }

                    }
                }
            });
            task.Start();
            return task;
        }
    }
}
