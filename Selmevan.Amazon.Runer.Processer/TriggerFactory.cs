/*
 * Singleton that builds the cron trigger JobManager pairs with each job, using the same
 * double-checked lock as JobManager.
 */
using Quartz;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Runer.Processer
{
	public class TriggerFactory
	{
		private static TriggerFactory builder;

		private static readonly object lockObj = new object();

		private TriggerFactory()
		{
		}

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

		public ITrigger GetCronTrigger(SyncJob job)
		{
			// The trigger key is JobName plus "trigger", so a job named SyncA gets SyncAtrigger.
			// StartNow only sets the earliest start; firing times come from the Quartz cron
			// string, where "0 0/5 * * * ?" fires every five minutes. An expression Quartz cannot
			// parse makes this call throw.
			return TriggerBuilder.Create()
								.WithIdentity(job.JobName + "trigger")
								.StartNow()
								.WithCronSchedule(job.CronString)
								.Build();

		}
	}
}
