/*
 * Quartz job that runs SimpleProcesserOrderByCreate.Process once per firing, inside a task it
 * starts and returns to Quartz. The processer is bound to QueueNameConfig.ORDERLISTRESTART.
 */
using AppsettingsHelper;
using Selmevan.Amazon.Processer.Order;
using NLog;
using Quartz;

namespace Selmevan.Amazon.Runer.Processer
{
    public class SimpleProcesserOrderReStartJob : IJob
    {
        private readonly ILogger logger = LogManager.GetLogger("SimpleProcesserOrderReStartJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            var task = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在从队列获取订单数据");
                    // This is a different processer class from SimpleProcesserOrderJob's, not only
                    // a different queue, so changes to one order job do not carry to the other.
                    var processer = new SimpleProcesserOrderByCreate(QueueNameConfig.ORDERLISTRESTART);
                    processer.Process();
                    logger.Info("成功从队列获取订单数据");
                }
                catch (System.Exception ex)
                {
                    // Failures are logged with the job name, message, stack and inner exception,
                    // and the task ends normally.
                    logger.Info("名称:" +  context.JobDetail.Key.Name + "的Job执行出现异常!");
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
