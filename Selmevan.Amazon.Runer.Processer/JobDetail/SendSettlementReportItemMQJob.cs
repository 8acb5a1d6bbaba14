/*
 * Calls AmazonReportApiService.SendSettlementReportItemToMQ on each Quartz firing, inside a
 * thread-pool task that is started before it is returned. Exceptions are caught and logged with
 * the job key name, message, stack trace and one inner exception level, so the scheduler sees the
 * task complete.
 */
using NLog;
using Quartz;
using Selmevan.Amazon.Service.RespApi;
using System;
using System.Threading.Tasks;

namespace Selmevan.Amazon.Runer.Processer.JobDetail
{
    /// <summary>
    /// 结算报告文档Item信息发送MQ
    /// </summary>
    public class SendSettlementReportItemMQJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("SendSettlementReportItemMQJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            System.Threading.Tasks.Task res = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在获取结算报告Item并发送");
                    AmazonReportApiService amazonReportApiService = new AmazonReportApiService();
                    amazonReportApiService.SendSettlementReportItemToMQ();
                    logger.Info("获取结算报告Item并发送完成");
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
            // The task is built unstarted, so this Start call is what makes the send run; Execute
            // then returns the running task without waiting for it.
            res.Start();
            return res;
        }
    }
}
