/*
 * Quartz job that has AmazonListingApiService check Listing report status each time it fires,
 * inside a task it starts and returns to Quartz. Unlike some sibling jobs, it has no
 * SystemConfig.IsMultithreading check.
 */
using NLog;
using Quartz;
using Selmevan.Amazon.Service.RespApi;
using System;

namespace Selmevan.Amazon.Runer.Processer.JobDetail
{
    internal class GetListingReportStatusJob : IJob
    {
        private readonly ILogger logger = LogManager.GetLogger("GetListingReportStatusJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            var task = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在查询店铺Listing报告状态");
                    // A fresh service is built on every firing.
                    var service = new AmazonListingApiService();
                    service.GetListingReportStatus();
                    logger.Info("查询店铺Listing报告状态完成");
                }
                catch (Exception ex)
                {
                    // Exceptions are written at Info level with the job name, message, stack and
                    // inner exception, and are not rethrown.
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
