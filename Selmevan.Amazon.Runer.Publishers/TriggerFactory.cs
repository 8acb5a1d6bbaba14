/*
 * Singleton that turns a SyncJobPublish row into a Quartz cron trigger. JobManager calls
 * GetCronTrigger once per enabled row and schedules that trigger together with the row's job. The
 * trigger key is the row's JobName with "trigger" appended, and the schedule is the row's
 * CronString.
 */
using Quartz;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Services.Publisher;

namespace Selmevan.Amazon.Runer.Publishers
{
    public class TriggerFactory
    {
        /// <summary>
        /// Created lazily by Instance under double-checked locking, so only one instance is made
        /// even on concurrent first access.
        /// </summary>
        private static TriggerFactory builder;
        private static readonly object lockObj = new object();
        public static TriggerFactory Instance
        {
            get
            {
                if (builder == null)
                {
                    lock (lockObj)
                    {
                        if (builder == null)
                        {
                            builder = new TriggerFactory();
                        }
                    }
                }
                return builder;
            }

        }
        /// <summary>
        /// The private constructor leaves Instance as the only way to get a TriggerFactory.
        /// </summary>
        private TriggerFactory()
        {

        }
        /// <summary>
        /// 根据cron-expression获取trigger
        /// </summary>
        /// <param name="job">任务</param>
        /// <returns>trigger</returns>
        public ITrigger GetCronTrigger(SyncJobPublish job)
        {
            // For JobName "OrderJob" and CronString "0 0/30 * * * ?", the trigger key is
            // "OrderJobtrigger" and it fires every 30 minutes. StartNow only sets the start time,
            // so the first firing is the next time that matches the cron expression. A cron string
            // that cannot be parsed throws here.
            return TriggerBuilder.Create()
                            .WithIdentity(job.JobName + "trigger")
                            .StartNow()
                            .WithCronSchedule(job.CronString)
                            .Build();
        }
    }
}
