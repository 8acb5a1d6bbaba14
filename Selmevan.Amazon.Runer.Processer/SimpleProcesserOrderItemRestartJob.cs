/*
 * Quartz job that runs SimpleProcesserOrderItem.Process once per firing, inside a task it starts
 * and returns to Quartz. It uses the same processer class as SimpleProcesserOrderItemJob, but
 * bound to QueueNameConfig.ORDERETAILSRESTART.
 */
using AppsettingsHelper;
using Selmevan.Amazon.Processer.OrderItem;
using NLog;
using Quartz;

namespace Selmevan.Amazon.Runer.Processer
{
    public class SimpleProcesserOrderItemRestartJob : IJob
    {
        private readonly ILogger logger = LogManager.GetLogger("SimpleProcesserOrderItemRestartJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            var task = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在从队列获取详情数据");
                    // Only the queue constant differs from the order item job, so the two jobs
                    // read separate queues.
                    var processer = new SimpleProcesserOrderItem(QueueNameConfig.ORDERETAILSRESTART);
                    processer.Process();
                    logger.Info("成功从队列获取详情数据");
                }
                catch (System.Exception ex)
                {
                    // The job name, the exception's message and its stack are written here.
                    logger.Info("名称:" + context.JobDetail.Key.Name + "的Job执行出现异常!");
                    logger.Info(ex.Message);
                    logger.Info(ex.StackTrace);
                    // A closing line follows the details. Nothing is rethrown, so the task
                    // completes normally.
                    logger.Info("已将异常成功记录到数据库");
                }
            });
            task.Start();
            return task;
        }
    }
}
