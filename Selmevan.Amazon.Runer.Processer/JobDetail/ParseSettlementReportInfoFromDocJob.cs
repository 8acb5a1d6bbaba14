/*
 * Calls AmazonReportApiService.GetDataFromDocuments once per Quartz firing, inside a thread-pool
 * task that is started and then returned to the scheduler. Exceptions are caught and logged with
 * the job key name and up to one inner exception, so the returned task completes normally even
 * when the parse fails.
 */
using NLog;
using Quartz;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Service.RespApi;
using System;
using System.Threading.Tasks;

namespace Selmevan.Amazon.Runer.Processer.JobDetail
{
    /// <summary>
    /// 获取结算报告文档
    /// </summary>
    public class ParseSettlementReportInfoFromDocJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("ParseSettlementReportInfoFromDocJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            System.Threading.Tasks.Task res = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在解析结算报告详情至数据库");
                    AmazonReportApiService amazonReportApiService = new AmazonReportApiService();
                    // A new service is created on every firing, and its GetDataFromDocuments call
                    // sits between the start and completion logs; the completion log is skipped if
                    // the call throws.
                    amazonReportApiService.GetDataFromDocuments();
                    logger.Info("解析结算报告详情至数据库完成");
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
