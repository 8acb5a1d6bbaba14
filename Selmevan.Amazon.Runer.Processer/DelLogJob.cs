/*
 * Quartz job that clears old logs each time it fires. It first removes subdirectories of the logs
 * folder under the application base directory. Then, when Servers:DelDatabaseLog has a value, it
 * has DatabaseLogService and FileLogService remove records older than the configured numbers of
 * days. The work runs inside a task that is started on the default scheduler and handed back to
 * Quartz. Every exception is caught and logged, so the returned task completes normally even when
 * deletion fails.
 */
using AppsettingsHelper;
using NLog;
using Quartz;
using Selmevan.Amazon.Services.Processer;
using System;
using System.IO;

namespace Selmevan.Amazon.Runer.Processer
{
    public class DelLogJob : IJob
    {
        private readonly ILogger logger = LogManager.GetLogger("DelLogJob");

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            var task = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    logger.Info("--正在删除日志文件--");
                    //删除日志文件
                    string logsDirPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"logs");
                    // Only subdirectories are visited, so files lying directly in logs stay. If
                    // logs does not exist, GetDirectories throws, and the catch below logs it; the
                    // database and task log cleanup is skipped as well.
                    foreach (var dir in Directory.GetDirectories(logsDirPath))
                    {
                        DirectoryInfo dirInfo = new DirectoryInfo(dir);
                        // The cutoff is three days before now, including the time of day. For a
                        // run at 10:00, a folder created three days earlier at 09:00 is removed,
                        // while one created at 11:00 that day waits for a later run.
                        if (dirInfo.CreationTime <= DateTime.Now.AddDays(-3))
                        {
                            // Deletion is recursive, so each folder goes along with everything
                            // inside it.
                            dirInfo.Delete(true);
                        }

                    }
                    if (!string.IsNullOrEmpty(Appsettings.Instance.GetByKey("Servers:DelDatabaseLog")))
                    {
                        logger.Info("--删除日志文件成功--");
                        logger.Info("---正在删除错误日志---");
                        //删除错误日志
                        DatabaseLogService databaseLogService = new DatabaseLogService();
                        // The setting is a day count. With "7", the cutoff passed to DelLog is now
                        // minus seven days, and with "0" it is the current time. A value that is
                        // not an integer makes Convert.ToInt32 throw, which ends the job in the
                        // catch before the task log step.
                        DateTime databaseLogDate = DateTime.Now.AddDays(-Convert.ToInt32(Appsettings.Instance.GetByKey("Servers:DelDatabaseLog")));
                        databaseLogService.DelLog(databaseLogDate);
                        logger.Info("--删除错误日志成功--");
                        logger.Info("--正在删除记录日志--");
                        //删除记录日志
                        FileLogService fileLogService = new FileLogService();
                        // Servers:DelTaskLog is read only inside this branch. It works the same
                        // way as the database log setting: without a value no task log is deleted.
                        if (!string.IsNullOrEmpty(Appsettings.Instance.GetByKey("Servers:DelTaskLog")))
                        {
                            DateTime fileDate = DateTime.Now.AddDays(-Convert.ToInt32(Appsettings.Instance.GetByKey("Servers:DelTaskLog")));
                            fileLogService.Del(fileDate);
                            logger.Info("--删除记录日志成功--");
                        }
                    }


                }
                catch (Exception ex)
                {
                    // Failures are written at Info level: the job name from the Quartz context,
                    // the message and stack trace, then those of the inner exception if there is
                    // one.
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
