/*
 * Quartz job that sends settlement report work to the queue by calling
 * SettlementReportPublisher.Publish on a thread-pool task. It logs before and after the call. A
 * failure is caught and logged at Info level with the job name, message and stack trace, so Quartz
 * always sees the task complete normally.
 */
using NLog;
using Quartz;
using Selmevan.Amazon.Publisher.Order;
using Selmevan.Amazon.Publisher.SettlementReport;
using Selmevan.Amazon.Task.PublisherBase;
using System;
using System.Threading.Tasks;
using Quartz.Util;

namespace Selmevan.Amazon.Runer.Publishers
{
    using Task = System.Threading.Tasks.Task;

    public class SettlementReportPulisherJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("SettlementReportPulisherJob");
        public Task Execute(IJobExecutionContext context)
        {
            Task thistask = new Task(() => {
                try
                {
                    logger.Info("正在发布获取结算报告到队列");
                    // Of the two publisher namespaces imported above, only the SettlementReport
                    // one supplies the type used here.
                    TaskPublishBase publisher = new SettlementReportPublisher();
                    publisher.Publish();
                    logger.Info("成功发布获取结算报告到队列");
                }
                catch (Exception ex)
                {
                    // The Quartz job key name is logged so a failure can be tied to its SyncJobs
                    // row.
                    logger.Info("名称:" + context.JobDetail.Key.Name + "的Job执行出现异常!");
                    logger.Info("异常信息:" + ex.Message + ex.StackTrace);

                }
            });

            // Start runs the task created above; the same task is returned for Quartz to await.
            thistask.Start();
            return thistask;

        }
    }
}
