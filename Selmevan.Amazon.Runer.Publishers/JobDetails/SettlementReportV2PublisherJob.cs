/*
 * Quartz job that sends shop settlement report data through AmazonReportApiService under the
 * "SettlementReportV2" key, running on a thread-pool task. Progress is logged before and after the
 * call. Failures are caught, and the message, stack trace and, if one exists, the inner
 * exception's message and stack trace are logged, so the task returned to Quartz completes
 * normally.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Quartz;
using Selmevan.Amazon.Service.RespApi;

namespace Selmevan.Amazon.Runer.Publishers.JobDetails
{
    using Task = System.Threading.Tasks.Task;

    public class SettlementReportV2PublisherJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("SettlementReportV2PublisherJob");
        public Task Execute(IJobExecutionContext context)
        {
            Task thistask = new Task(() =>
            {
                try
                {
                    logger.Info("正在发送店铺结算报告信息至MQ");
                    var service = new AmazonReportApiService();
                    // Same call as ListingReportV2PublisherJob, with only the report key changed.
                    service.PulishAmazonShop("SettlementReportV2");
                    logger.Info("发送店铺结算报告信息至MQ完成");
                }
                catch (Exception ex)
                {

                    logger.Info("名称:" + context.JobDetail.Key.Name + "的Job执行出现异常!");
                    logger.Info(ex.Message);
                    logger.Info(ex.StackTrace);
                    // Only one level of inner exception is logged.
                    if (ex.InnerException != null)
                    {
                        logger.Info(ex.InnerException.Message);
                        logger.Info(ex.InnerException.StackTrace);
                    }
                }
            });

            // The task is created unstarted, so Start is what actually runs the work.
            thistask.Start();
            return thistask;
        }
    }
}
