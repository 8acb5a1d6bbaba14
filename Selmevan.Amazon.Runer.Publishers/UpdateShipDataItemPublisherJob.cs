/*
 * Quartz job that runs UpdateShipDataItem.Publish on a thread-pool task, which sends ship data
 * item information to the queue. It logs before and after publishing. Exceptions are caught and
 * logged with the job key name, message and stack trace, so the task returned to Quartz never
 * faults.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Quartz;
using Selmevan.Amazon.Publishers;
using Selmevan.Amazon.Task.PublisherBase;

namespace Selmevan.Amazon.Runer.Publishers
{
    using Task = System.Threading.Tasks.Task;

    /// <summary>
    /// 同步发货项目信息至队列
    /// </summary>
    public class UpdateShipDataItemPublisherJob : IJob
    {
        /// <summary>
        /// The fully qualified NLog.ILogger type is used here, while the other jobs write plain
        /// ILogger.
        /// </summary>
        private NLog.ILogger logger = LogManager.GetLogger("UpdateShipDataItemPublisherJob");

        public Task Execute(IJobExecutionContext context)
        {
            var thistask = new Task(() =>
            {
                try
                {
                    logger.Info("正在发布数据到队列");
                    TaskPublishBase publisher = new UpdateShipDataItem();
                    // A throw from Publish skips the success log and is handled by the catch
                    // below.
                    publisher.Publish();
                    logger.Info("成功发布数据到队列");
                }
                catch (Exception ex)
                {
                    logger.Info("名称:" + context.JobDetail.Key.Name + "的Job执行出现异常!");
                    logger.Info("异常信息:" + ex.Message + ex.StackTrace);
                }
            });

            // A constructor-built task must be started explicitly, or the returned task would
            // never complete.
            thistask.Start();
            return thistask;
        }
    }
}
