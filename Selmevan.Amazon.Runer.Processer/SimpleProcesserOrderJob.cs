/*
 * Quartz job that runs SimpleProcesserOrder.Process once per firing, inside a task it starts and
 * returns to Quartz. The processer is bound to the QueueNameConfig.ORDERLIST queue.
 */
using AppsettingsHelper;
using NLog;
using Quartz;
using Selmevan.Amazon.Processer.Order;

namespace Selmevan.Amazon.Runer.Processer
{
    public class SimpleProcesserOrderJob : IJob
    {
        /// <summary>
        /// The logger name is "OrderJob", not the class name, so logging rules must use that name.
        /// </summary>
        private readonly ILogger logger = LogManager.GetLogger("OrderJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {

            var task = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在从队列获取订单数据");
                    var processer = new SimpleProcesserOrder(QueueNameConfig.ORDERLIST);
                    processer.Process();
                    logger.Info("成功从队列获取订单数据");
                }
                catch (System.Exception ex)
                {
                    // The job name, message, stack and any inner exception are logged, and nothing
                    // reaches Quartz.
                    logger.Info("名称:" + context.JobDetail.Key.Name + "的Job执行出现异常!");
                    logger.Info(ex.Message);
                    logger.Info(ex.StackTrace);
                    if (ex.InnerException != null)
                    {
                        logger.Info(ex.InnerException.Message);
                        logger.Info(ex.InnerException.StackTrace);
                    }
                }
            });
            task.Start();
            return task;
        }
    }
}
