/*
 * Singleton that reads the enabled publish-job rows from SyncScheduleService and registers each
 * one with a Quartz scheduler under a cron trigger from TriggerFactory. Each row supplies the job
 * class by type name, the job key, a description, an IsFull value stored in the job data, and the
 * cron string. An empty list, a null scheduler or a row missing a required field raises an
 * exception. Every exception is logged and rethrown, and rows scheduled before the failure stay in
 * the scheduler.
 */
using NLog;
using Quartz;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Services.Publisher;
using System;
using System.Linq;

namespace Selmevan.Amazon.Runer.Publishers
{
    public class JobManager
    {
        /// <summary>
        /// Created on the first read of Instance; the second null check inside the lock keeps two
        /// racing threads from each building an instance.
        /// </summary>
        private static JobManager manager;
        private ILogger logger = LogManager.GetLogger("Selmevan.Amazon.Runer");
        private static readonly object lockobj = new object();
        public static JobManager Instance
        {
            get
            {

                if (manager == null)
                {
                    lock (lockobj)
                    {
                        if (manager == null)
                        {
                            manager = new JobManager();
                        }
                    }

                }
                return manager;
            }
        }

        /// <summary>
        /// The private constructor leaves Instance as the only way to get a JobManager.
        /// </summary>
        private JobManager()
        {
        }

        /// <summary>
        /// 将需要添加的任务加入到调度器中
        /// </summary>
        /// <param name="scheduler">调度器</param>
        public IScheduler AddJobToScheduler(IScheduler scheduler)
        {
            try
            {
                

                ISyncScheduleService service = new SyncScheduleService();
                var jobList = service.GetEnabledSyncJobs();

                // A null or empty list is treated as an error, not as nothing to do: the else
                // branch throws, so the caller never gets back a scheduler with no jobs.
                if (jobList != null && jobList.Count > 0)
                {
                    logger.Info("需要启动的同步服务有:");
                    var message = "";
                    // Each row becomes "JobName->JobDescription", one per line; rows A with "x"
                    // and B with "y" log as "A->x" and "B->y" on two lines.
                    message = string.Join(Environment.NewLine, jobList.Select(item => item.JobName + "->" + item.JobDescription).ToList());
                    logger.Info(message =="" ? "无":message);
                }
                else
                {
                    throw new Exception("未找需要启动的服务,请先配置再启动服务");
                }

                

                // The list is known to be non-empty here, so this branch can only fail when the
                // scheduler is null.
                if (scheduler != null && jobList != null && jobList.Count > 0)
                {
                    for (int i = 0; i < jobList.Count(); i++)
                    {
                        SyncJobPublish syncjob = jobList[i];
                        // Rows are checked in order; the first one with a null JobName,
                        // JobDetailClassName or CronString throws and ends the loop. A null
                        // JobDescription is allowed.
                        if (syncjob!= null && syncjob.JobName != null && syncjob.JobDetailClassName != null && syncjob.CronString != null)
                        {
                            // Type.GetType needs an assembly-qualified name unless the class is in
                            // the calling assembly or mscorlib, and it returns null for a name it
                            // cannot resolve.
                            Type jobClassType = Type.GetType(syncjob.JobDetailClassName);
                            // JobName becomes the job key, so two enabled rows with the same name
                            // make ScheduleJob fail on the duplicate; it is waited for, so that
                            // failure throws here.
                            IJobDetail job = JobBuilder.Create(jobClassType).WithDescription(syncjob.JobDescription).WithIdentity(syncjob.JobName).UsingJobData("IsFull", syncjob.IsFull).Build();
                            // The trigger key is derived from JobName by TriggerFactory, so it is
                            // unique whenever the job names are.
                            ITrigger trigger = TriggerFactory.Instance.GetCronTrigger(jobList[i]);
                            // Blocking on the async call makes each job be scheduled before the
                            // next row is read, and any scheduling error surfaces inside this try.
                            scheduler.ScheduleJob(job, trigger).GetAwaiter().GetResult();
                        }
                        else
                        {
                            throw new Exception("当前添加的jobName,JobDetailClassName,CronString有为空,请重新设置SyncJobs表");
                        }

                    }
                }
                else
                {
                    throw new Exception("添加作业出错:调度器为空或加入的作业列表为空");
                }

                return scheduler;
            }
            catch (Exception ex)
            {
                // The error is logged here and then passed on, so the caller still sees the
                // failure.
                logger.Error(ex);
                throw ex;
                
            }
        }
    }
}
