/*
 * Quartz job that asks AmazonReportApiService to publish shop data under the "ListingReportV2" key
 * on a thread-pool task, logging before and after. Unlike the older report jobs, it logs the
 * message and stack trace on separate lines, and also those of one level of inner exception. No
 * exception escapes, so the returned task never faults.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Quartz;
using Selmevan.Amazon.Service.RespApi;

namespace Selmevan.Amazon.Runer.Publishers.JobDetails
{
    using Task = System.Threading.Tasks.Task;

    public class ListingReportV2PublisherJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("ListingReportV2PublisherJob");
        public Task Execute(IJobExecutionContext context)
        {
            Task thistask = new Task(() =>
            {
                try
                {
                    logger.Info("正在发送店铺Listing报告信息至MQ");
                    var service = new AmazonReportApiService();
                    // The string argument picks the report kind; SettlementReportV2PublisherJob
                    // makes the same call with "SettlementReportV2".
                    service.PulishAmazonShop("ListingReportV2");
                    logger.Info("发送店铺Listing报告信息至MQ完成");
                }
                catch (Exception ex)
                {

                    logger.Info("名称:" + context.JobDetail.Key.Name + "的Job执行出现异常!");
                    logger.Info(ex.Message);
                    logger.Info(ex.StackTrace);
                    // Only the direct inner exception is logged; deeper ones are not.
                    if (ex.InnerException != null)
                    {
                        logger.Info(ex.InnerException.Message);
                        logger.Info(ex.InnerException.StackTrace);
                    }
                }
            });

            // Starting the constructed task is required, or Quartz would wait on a task that never
            // runs.
            thistask.Start();
            return thistask;
        }
    }
}
