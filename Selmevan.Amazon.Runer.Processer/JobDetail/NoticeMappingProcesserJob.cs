/*
 * Sends the notice about SKUs that need manual mapping on each Quartz firing. Each run creates an
 * AnomalySKURecordService and calls SendNotice inside a thread-pool task that is started before it
 * is returned. Errors are caught and logged at Info level together with the job key name, so the
 * task finishes without a fault.
 */
using NLog;
using Quartz;
using Selmevan.Amazon.Services.Processer;
using System;
using System.Threading.Tasks;

namespace Selmevan.Amazon.Runer.Processer.JobDetail
{
    /// <summary>
    /// 运营手动映射SKU钉钉通知
    /// </summary>
    public class NoticeMappingProcesserJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("NoticeMappingProcesserJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            System.Threading.Tasks.Task res = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("--正在通知钉钉用户手动映射处理SKU--");
                    // A fresh service instance is made per run, so this job itself keeps no state
                    // between firings.
                    AnomalySKURecordService anomalySKURecordService = new AnomalySKURecordService();
                    anomalySKURecordService.SendNotice();
                    logger.Info("--成功通知钉钉用户手动映射处理SKU--");
                }
                catch (Exception e)
                {
                    logger.Info("名称:" + context.JobDetail.Key.Name + "的Job执行出现异常!");
                    logger.Info(e.Message);
                    logger.Info(e.StackTrace);
                    if (e.InnerException != null)
                    {
                        logger.Info(e.InnerException.Message);
                        logger.Info(e.InnerException.StackTrace);
                    }
                }
            });
            res.Start();
            return res;
        }
    }
}
