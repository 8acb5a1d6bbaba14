/*
 * Calls AmazonListingApiService.SendListingReportItemToMQ on each Quartz firing, inside a
 * thread-pool task that is started before it is returned. Any exception is caught and logged with
 * the job key name, message, stack trace and one level of inner exception, so the returned task
 * completes without a fault.
 */
using NLog;
using Quartz;
using Selmevan.Amazon.Service.RespApi;
using System;
using System.Threading.Tasks;

namespace Selmevan.Amazon.Runer.Processer.JobDetail
{
    /// <summary>
    /// Listing报告文档Item信息发送MQ
    /// </summary>
    public class SendListingReportItemMQJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("SendListingReportItemMQJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            System.Threading.Tasks.Task res = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在获取Listing报告Item并发送");
                    AmazonListingApiService amazonListingApiService = new AmazonListingApiService();
                    // The completion message below is logged only when this call returns without
                    // throwing; a failure goes straight to the catch.
                    amazonListingApiService.SendListingReportItemToMQ();
                    logger.Info("获取Listing报告Item并发送完成");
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
            res.Start();
            return res;
        }
    }
}
