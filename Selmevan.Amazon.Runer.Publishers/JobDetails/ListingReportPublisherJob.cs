/*
 * Quartz job that, on each firing, has ListingReportPublisher publish its work to the queue on a
 * background task. Start and success are logged. A failure is caught and logged with the job's key
 * name and the exception text, so the returned task always completes normally.
 */
using NLog;
using Quartz;
using Selmevan.Amazon.Publisher.Report;
using Selmevan.Amazon.Task.PublisherBase;
using System;
using System.Threading.Tasks;

namespace Selmevan.Amazon.Runer.Publishers.JobDetails
{
    using Task = System.Threading.Tasks.Task;

    public class ListingReportPublisherJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("ListingReportPublisherJob");
        public Task Execute(IJobExecutionContext context)
        {
            // Wrapping the body in a Task lets Execute return at once while the publishing runs on
            // the thread pool.
            Task thistask = new Task(() =>
            {
                try
                {
                    logger.Info("正在发布获取Listing报告到队列");
                    TaskPublishBase publisher = new ListingReportPublisher();
                    publisher.Publish();
                    logger.Info("成功发布获取Listing报告到队列");


                }
                catch (Exception ex)
                {

                    // The job name comes from the Quartz context, which tells apart jobs that
                    // share this class under different keys.
                    logger.Info("名称:" + context.JobDetail.Key.Name + "的Job执行出现异常!");
                    logger.Info("异常信息:" + ex.Message + ex.StackTrace);
                }
            });

            // Start is needed because the task came from the constructor; the returned task is
            // what Quartz waits on.
            thistask.Start();
            return thistask;
        }
    }
}
