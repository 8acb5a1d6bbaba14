/*
 * Quartz job that starts ReportPublisher.Publish on a thread-pool task and returns that task. The
 * start and the finish are logged. Any exception is caught and logged at Info level together with
 * the Quartz job name, so the job never reports a failure to the scheduler.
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

    public class ReportPublisherJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("ReportPublisherJob");
        public Task Execute(IJobExecutionContext context)
        {
            Task thistask = new Task(() =>
            {
                try
                {
                    logger.Info("正在发布获取报告到队列");
                    TaskPublishBase publisher = new ReportPublisher();
                    // Any throw from Publish skips the success log and goes to the catch below.
                    publisher.Publish();
                    logger.Info("成功发布获取报告到队列");


                }
                catch (Exception ex)
                {

                    logger.Info("名称:" + context.JobDetail.Key.Name + "的Job执行出现异常!");
                    logger.Info("异常信息:" + ex.Message + ex.StackTrace);
                }
            });

            // A constructor-built task has to be started by hand before it is returned.
            thistask.Start();
            return thistask;
        }
    }
}
