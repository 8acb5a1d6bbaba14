/*
 * Quartz job that runs SimpleProcesserOrderItem.Process once per firing, inside a task it starts
 * and returns to Quartz. The processer is bound to QueueNameConfig.ORDERDTAILS, and
 * SimpleProcesserOrderItemRestartJob uses the same class with another queue.
 */
using AppsettingsHelper;
using NLog;
using Quartz;
using Selmevan.Amazon.Processer.OrderItem;

namespace Selmevan.Amazon.Runer.Processer
{
    public class SimpleProcesserOrderItemJob : IJob
    {
        /// <summary>
        /// The logger name is "OrderItemJob", not the class name, so NLog rules for this job must
        /// use that name.
        /// </summary>
        private readonly ILogger logger = LogManager.GetLogger("OrderItemJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            var task = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在从队列获取详情数据");
                    var processer = new SimpleProcesserOrderItem(QueueNameConfig.ORDERDTAILS);
                    processer.Process();
                    logger.Info("成功从队列获取详情数据");
                }
                catch (System.Exception ex)
                {
                    // The job name, the exception's message and its stack are written here.
                    logger.Info("名称:" + context.JobDetail.Key.Name + "的Job执行出现异常!");
                    logger.Info(ex.Message);
                    logger.Info(ex.StackTrace);
                    // A closing line follows the details, and the task completes normally.
                    logger.Info("已将异常成功记录到数据库");
                }
            });
            task.Start();
            return task;
        }
    }
}
