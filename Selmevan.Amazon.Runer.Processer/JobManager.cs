/*
 * Registers the jobs that SyncScheduleService reports as enabled with a Quartz scheduler.
 * JobManager is a lazily created singleton. AddJobToScheduler reads the job rows and logs them.
 * For each row it then builds a job detail from the row's class name and a cron trigger from
 * TriggerFactory, and schedules the pair, waiting for each call. Any problem, from an empty list
 * to an incomplete row, is logged as an error and rethrown, so the caller learns of it before
 * using the returned scheduler.
 */
using NLog;
using Quartz;
using System;
using System.Linq;
using Selmevan.Amazon.Services.Processer;

namespace Selmevan.Amazon.Runer.Processer
{
    public class JobManager
    {
        /// <summary>
        /// Created on first use of Instance and then shared for the life of the process.
        /// </summary>
        private static JobManager manager;
        private static readonly object lockobj = new object();
        private ILogger logger = LogManager.GetLogger("Selmevan.Amazon.Runer");


        private JobManager()
        {
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static JobManager Instance
        {
            get
            {
                // Double-checked lock: the outer test skips locking once the instance exists, and
                // the inner test stops two threads that both saw null from each creating one.
                if (manager == null)
                {
                    lock (lockobj)
                    {
                        if (manager == null) manager = new JobManager();
                    }
                }

                return manager;
            }
        }

        public IScheduler AddJobToScheduler(IScheduler scheduler)
        {
            try
            {
                ISyncScheduleService syncScheduleService = new SyncScheduleService();
                //从数据库里面得到所有的需要开启的任务
                var jobs = syncScheduleService.GetEnabledSyncJobs();

                // A null or empty list is treated as a configuration error and ends the method in
                // the throw below.
                if (jobs != null && jobs.Count > 0)
                {
                    logger.Info("需要启动的同步服务有:");
                    var str_enableTableName = "";
                    // One line per job in the form JobName->JobDescription, so two enabled rows
                    // give two lines in the log entry.
                    str_enableTableName =String.Join(System.Environment.NewLine,jobs.Select(item => (item.JobName + "->" + item.JobDescription)).ToList());

                    logger.Info(string.IsNullOrEmpty(str_enableTableName) ? "无" : str_enableTableName);
                }
                else
                {
                    throw new Exception("未找需要启动的服务,请先配置再启动服务");
                }
                //设置scheduler的具体定时任务以及频率

                if (scheduler != null && jobs != null && jobs.Count > 0)
                {


                    for (int i = 0; i < jobs.Count(); i++)
                    {

                        var model = jobs[i];

                        // Rows are checked one at a time. A row with a null JobName,
                        // JobDetailClassName or CronString stops the loop with an exception, and
                        // rows before it stay scheduled.
                        if (model != null && model.JobName != null && model.JobDetailClassName != null && model.CronString != null)
                        {

                            // Type.GetType resolves a namespace-qualified name only for types in
                            // this assembly or in the core library. Job classes from other
                            // assemblies need the assembly-qualified form in JobDetailClassName.
                            Type jobtype = System.Type.GetType(model.JobDetailClassName);



                            // The job key is JobName in Quartz's default group. The row's IsFull
                            // value is placed in the job data map under "IsFull", where the job
                            // can read it from its execution context.
                            var job = JobBuilder.Create(jobtype).WithDescription(model.JobDescription).WithIdentity(model.JobName).UsingJobData("IsFull", model.IsFull)
                                .Build();



                            // The trigger's name is derived from the job name by TriggerFactory.
                            var trigger = TriggerFactory.Instance.GetCronTrigger(jobs[i]);

                            // Waited for, so a job the scheduler refuses (a repeated name, a
                            // trigger that never fires) throws here instead of going missing.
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
                // Logged at Error level, then rethrown to the caller.
                this.logger.Error(ex);
                throw ex;
            }
        }
    }
}
