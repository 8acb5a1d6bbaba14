using System;
using System.Collections.Specialized;
using Quartz;
using Quartz.Impl;
using Selmevan.Amazon.Entity;
using Xunit;

namespace Backend.Tests
{
    /// <summary>The Runer's two job managers schedule the enabled job rows of their table.</summary>
    public class SchedulingTests
    {
        private static IScheduler NewScheduler()
        {
            return new StdSchedulerFactory(new NameValueCollection { { "quartz.scheduler.instanceName", "sched-" + Guid.NewGuid() } }).GetScheduler().Result;
        }

        private static SyncJobPublish PublishRow(string name, string className, string cron, int enable = 1)
        {
            return new SyncJobPublish { JobName = name, JobDescription = name, JobDetailClassName = className, CronString = cron, Enable = enable, CreateDate = DateTime.Now };
        }

        [Fact]
        public void PublishersScheduleEnabledRowsOnly()
        {
            TestHost.Clear("SyncJobPublish");
            TestHost.Save(PublishRow("orders", "Selmevan.Amazon.Runer.Publishers.OrderPulisherJob", "0/10 * * * * ?"),
                PublishRow("off", "Selmevan.Amazon.Runer.Publishers.OrderRepairJob", "0/10 * * * * ?", 0));
            var scheduler = Selmevan.Amazon.Runer.Publishers.JobManager.Instance.AddJobToScheduler(NewScheduler());
            var job = scheduler.GetJobDetail(new JobKey("orders")).Result;
            Assert.Equal("OrderPulisherJob", job.JobType.Name);
            Assert.NotNull(scheduler.GetTrigger(new TriggerKey("orderstrigger")).Result);
            Assert.False(scheduler.CheckExists(new JobKey("off")).Result);
        }

        [Fact]
        public void PublishersRefuseRowWithoutCronOrNoRows()
        {
            TestHost.Clear("SyncJobPublish");
            var none = Assert.Throws<Exception>(() => Selmevan.Amazon.Runer.Publishers.JobManager.Instance.AddJobToScheduler(NewScheduler()));
            Assert.Equal("未找需要启动的服务,请先配置再启动服务", none.Message);
            TestHost.Save(PublishRow("nocron", "Selmevan.Amazon.Runer.Publishers.OrderPulisherJob", null));
            var missing = Assert.Throws<Exception>(() => Selmevan.Amazon.Runer.Publishers.JobManager.Instance.AddJobToScheduler(NewScheduler()));
            Assert.StartsWith("当前添加的jobName", missing.Message);
        }

        [Fact]
        public void ProcessersScheduleFromSyncJobProcess()
        {
            TestHost.Clear("SyncJobProcess");
            TestHost.Save(new SyncJob { JobName = "dellog", JobDescription = "dellog", JobDetailClassName = "Selmevan.Amazon.Runer.Processer.DelLogJob", CronString = "0 0 3 * * ?", Enable = 1, CreateDate = DateTime.Now },
                new SyncJob { JobName = "noclass", JobDescription = "noclass", JobDetailClassName = "", CronString = "0 0 3 * * ?", Enable = 0, CreateDate = DateTime.Now });
            var scheduler = Selmevan.Amazon.Runer.Processer.JobManager.Instance.AddJobToScheduler(NewScheduler());
            Assert.Equal("DelLogJob", scheduler.GetJobDetail(new JobKey("dellog")).Result.JobType.Name);
            Assert.False(scheduler.CheckExists(new JobKey("noclass")).Result);
        }
    }
}
