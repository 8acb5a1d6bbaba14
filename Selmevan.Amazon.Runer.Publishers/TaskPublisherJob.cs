/*
 * Quartz job that runs two publishers one after the other on a single thread-pool task:
 * TaskPublisher first, then UpdateShipDataStatus. A start and a finish message bracket both calls.
 * If either one throws, the exception is caught and logged with the job name, and the returned
 * task still completes normally.
 */
using NLog;
using Quartz;
using Selmevan.Amazon.Publishers;
using Selmevan.Amazon.Task.PublisherBase;
using System;
using System.Threading.Tasks;
using Quartz.Util;

namespace Selmevan.Amazon.Runer.Publishers
{
    using Task = System.Threading.Tasks.Task;

    public class TaskPublisherJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("TaskPublisherJob");
        public Task Execute(IJobExecutionContext context)
        {
            Task thistask = new Task(() => {
                try
                {
                    logger.Info("正在发布数据到队列");
                    // The order of these two calls is fixed, and they share one try, so an
                    // exception from TaskPublisher means UpdateShipDataStatus is not published on
                    // that run.
                    TaskPublishBase publisher = new TaskPublisher();
                    publisher.Publish();
                    publisher = new UpdateShipDataStatus();
                    publisher.Publish();
                    // This success message is logged only after both publishers return.
                    logger.Info("成功发布数据到队列");
                }
                catch (Exception ex)
                {

                    logger.Info("名称:" + context.JobDetail.Key.Name + "的Job执行出现异常!");
                    logger.Info("异常信息:" + ex.Message + ex.StackTrace);

                }
            });

            // The task is created unstarted, so it must be started before Quartz can await it.
            thistask.Start();
            return thistask;

        }
    }
}
