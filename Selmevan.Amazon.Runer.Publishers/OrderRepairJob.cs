/*
 * Quartz job that runs OrderRepair.Publish on a thread-pool task and returns that task. It logs
 * the same start and success text as OrderPulisherJob, so the two can only be told apart in the
 * logs by logger name. Any exception is caught and logged with the job's key name, so the returned
 * task always completes normally.
 */
using NLog;
using Quartz;
using Quartz.Util;
using Selmevan.Amazon.Publisher.Order;
using Selmevan.Amazon.Task.PublisherBase;
using System;
using System.Threading.Tasks;


namespace Selmevan.Amazon.Runer.Publishers
{
    using Task = System.Threading.Tasks.Task;

    public class OrderRepairJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("OrderRepairJob");
        public Task Execute(IJobExecutionContext context)
        {
            Task thistask = new Task(()=> {
                try
                {
                    logger.Info("正在发布获取订单到队列");
                    // OrderRepair is used through the TaskPublishBase type, so only the base
                    // Publish contract is relied on here.
                    TaskPublishBase publisher = new OrderRepair();
                    publisher.Publish();
                    logger.Info("成功发布获取订单到队列");
                }
                catch (Exception ex)
                {
                    logger.Info("名称:" + context.JobDetail.Key.Name + "的Job执行出现异常!");
                    logger.Info("异常信息:" + ex.Message + ex.StackTrace);
                  
                }
            });

            // Without Start the constructor-built task would never run, and the returned task
            // would never finish.
            thistask.Start();
            return thistask;
            
        }
    }


}
