/*
 * Quartz job that runs SimpleProcesser.Process once per firing, inside a task it starts and
 * returns to Quartz. The processer is bound to the QueueNameConfig.SHIPDATA queue.
 */
using AppsettingsHelper;
using NLog;
using Quartz;
using Selmevan.Amazon.Processers;
using System;

namespace Selmevan.Amazon.Runer.Processer
{
    public class SimpleProcesserJob : IJob
    {
        private readonly ILogger logger = LogManager.GetLogger("SimpleProcesserJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            var task = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在从队列获取数据");
                    // A new processer is created on each firing and is not kept on the job.
                    var processer = new SimpleProcesser(QueueNameConfig.SHIPDATA);
                    processer.Process();
                    logger.Info("成功从队列获取数据");
                }
                catch (Exception ex)
                {
                    // The job name, message, stack and any inner exception are logged at Info
                    // level, then a closing line. The task is not faulted.
                    logger.Info("名称:" +  context.JobDetail.Key.Name + "的Job执行出现异常!");
                    logger.Info(ex.Message);
                    logger.Info(ex.StackTrace);
                    if (ex.InnerException != null)
                    {
                        logger.Info(ex.InnerException.Message);
                        logger.Info(ex.InnerException.StackTrace);
                    }
                    logger.Info("已将异常成功记录到数据库");
                }
            });
            task.Start();
            return task;
        }
    }
}
