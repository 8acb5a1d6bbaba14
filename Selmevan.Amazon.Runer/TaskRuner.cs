/*
 * Runs a Quartz scheduler behind a start/stop pair: OnStart gets and starts the default scheduler,
 * then a configuration value decides which of two job managers adds its jobs, and OnStop shuts
 * that shared scheduler down.
 */
using System;
using Quartz;
using Quartz.Impl;
using NLog;
using Selmevan.Amazon.Runer.Publishers;
using Selmevan.Amazon.Runer.Processer;
using AppsettingsHelper;

namespace Selmevan.Amazon.Runer
{
    public class TaskRuner
    {
        private IScheduler scheduler;

        private Logger logger = LogManager.GetCurrentClassLogger();

        public TaskRuner()
        {
        }

        public void OnStart()
        {
            try
            {
                logger.Info("正在启动亚马逊数据同步服务");
                // startService is async void and returns at its first await, so the success
                // message can be logged before the jobs are added, and exceptions raised after
                // that point do not reach this catch.
                startService();
                logger.Info("启动成功");
            }
            catch(Exception e)
            {
                logger.Info("同步服务启动时出现异常:");
                logger.Error(e.Message);
            }
        }

        private async void startService()
        {
            scheduler = await StdSchedulerFactory.GetDefaultScheduler();
            await scheduler.Start();
            var counter = Appsettings.Instance.GetByKey("TaskRunner:Coumter");
            // Only the exact value "Processer" selects the Processer jobs; any other value,
            // including a missing key, uses Publishers.
            if (counter == "Processer")
            {
                scheduler = Selmevan.Amazon.Runer.Processer.JobManager.Instance.AddJobToScheduler(scheduler);
            }
            else
            {
                scheduler = Selmevan.Amazon.Runer.Publishers.JobManager.Instance.AddJobToScheduler(scheduler);
            }
        }
       

        public void OnStop()
        {
            try
            {
                logger.Info("准备结束亚马逊数据同步服务");
                // scheduler is still null if OnStop runs before startService has assigned it.
                if (scheduler != null)
                {
                    // Passing true waits for running jobs to finish.
                    scheduler.Shutdown(true);
                }

                logger.Info("结束成功");
            }
            catch (Exception e)
            {
                logger.Info("同步服务停止时出现异常:");
                logger.Error(e.Message);
            }
        }
    }
}
