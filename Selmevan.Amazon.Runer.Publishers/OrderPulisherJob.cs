/*
 * Quartz job that runs OrderPulisher.Publish on a thread-pool task, which puts the order-fetch
 * work on the queue, and returns that task to the scheduler. It logs before and after publishing.
 * Exceptions are caught and logged with the job's key name, so a failed run does not fault the
 * task.
 */
using NLog;
using Quartz;
using Selmevan.Amazon.Publisher.Order;
using Selmevan.Amazon.Task.PublisherBase;
using System;
using System.Threading.Tasks;
using Quartz.Util;

namespace Selmevan.Amazon.Runer.Publishers
{
    using Task = System.Threading.Tasks.Task;

    public class OrderPulisherJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("OrderPulisherJob");
        public Task Execute(IJobExecutionContext context)
        {
            Task thistask = new Task(() => {
                try
                {
                    logger.Info("正在发布获取订单到队列");
                    TaskPublishBase publisher = new OrderPulisher();
                    // If Publish throws, the success message is skipped and control goes to the
                    // catch.
                    publisher.Publish();
                    logger.Info("成功发布获取订单到队列");
                }
                catch (Exception ex)
                {

                    logger.Info("名称:" + context.JobDetail.Key.Name + "的Job执行出现异常!");
                    logger.Info("异常信息:" + ex.Message + ex.StackTrace);
                }
            });

            // The task was made with its constructor, so it only runs once Start is called.
            thistask.Start();
            return thistask;
        }
    }
}
