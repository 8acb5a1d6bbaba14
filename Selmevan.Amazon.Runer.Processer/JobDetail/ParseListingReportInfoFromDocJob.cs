/*
 * Calls AmazonListingApiService.GetDataFromDocuments once per Quartz firing, inside a thread-pool
 * task that is started and then returned to the scheduler. A failure is caught and logged with the
 * job key name and up to one inner exception, so the returned task completes even when parsing
 * throws.
 */
using NLog;
using Quartz;
using Selmevan.Amazon.Service.RespApi;
using System;
using System.Threading.Tasks;

namespace Selmevan.Amazon.Runer.Processer.JobDetail
{
    /// <summary>
    /// 获取Listing报告文档
    /// </summary>
    public class ParseListingReportInfoFromDocJob : IJob
    {
        private ILogger logger = LogManager.GetLogger("ParseListingReportInfoFromDocJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            System.Threading.Tasks.Task res = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("正在解析Listing报告详情至数据库");
                    AmazonListingApiService amazonListingApiService = new AmazonListingApiService();
                    // An exception thrown by GetDataFromDocuments skips the completion log below
                    // and goes to the catch, so the start and completion messages bracket one
                    // successful pass.
                    amazonListingApiService.GetDataFromDocuments();
                    logger.Info("解析Listing报告详情至数据库完成");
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
