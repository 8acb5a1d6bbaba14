/*
 * Quartz job that runs FBAStockReportPublisher.Publish on a thread-pool task each time it fires,
 * with a log entry before and after. Any exception from building or publishing is caught and
 * logged at Info level with the job key's name, message and stack trace, so the task handed back
 * to Quartz ends without a fault.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Quartz;
using Selmevan.Amazon.Publisher.Report;
using Selmevan.Amazon.Task.PublisherBase;

namespace Selmevan.Amazon.Runer.Publishers.JobDetails
{
    using Task = System.Threading.Tasks.Task;

    public class FBAStockReportPublisherJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("FBAStockReportPublisherJob");
        public Task Execute(IJobExecutionContext context)
        {
            // The body goes into an unstarted task so the work can run on the thread pool and
            // Execute can return the task to Quartz at once.
            Task thistask = new Task(() =>
            {
                try
                {
                    logger.Info("正在发布获取FBA库存报告到队列");
                    TaskPublishBase publisher = new FBAStockReportPublisher();
                    publisher.Publish();
                    logger.Info("成功发布获取FBA库存报告到队列");


                }
                catch (Exception ex)
                {

                    logger.Info("名称:" + context.JobDetail.Key.Name + "的Job执行出现异常!");
                    logger.Info("异常信息:" + ex.Message + ex.StackTrace);
                }
            });

            // A task made with the constructor does nothing until Start is called, so without this
            // line the returned task would never complete.
            thistask.Start();
            return thistask;
        }
    }
}
