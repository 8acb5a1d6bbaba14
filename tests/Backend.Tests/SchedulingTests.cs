/*
 * Checks the two job managers that read job rows from the database into a Quartz scheduler, and
 * checks that the built Runer stops on SIGTERM. The publisher manager reads SyncJobPublish and the
 * processer manager reads SyncJobProcess. Each AddJobToScheduler call is given a fresh scheduler
 * and returns it, with jobs keyed by JobName and triggers by JobName plus "trigger". The last test
 * runs the Runer as its own process on the tests' databases and RabbitMQ, waits for a scheduled
 * job to queue work, then signals it.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;
using Quartz;
using Quartz.Impl;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Runer.Publishers.JobDetails;
using Selmevan.Amazon.Services;
using Xunit;

namespace Backend.Tests
{
    /// <summary>The Runer's two job managers schedule the enabled job rows of their table; the Runer ends on SIGTERM.</summary>
    public class SchedulingTests
    {
        private static IScheduler NewScheduler()
        {
            // StdSchedulerFactory hands back an existing scheduler when an instance name repeats,
            // so a unique name keeps one test's jobs out of the next.
            return new StdSchedulerFactory(new NameValueCollection { { "quartz.scheduler.instanceName", "sched-" + Guid.NewGuid() } }).GetScheduler().Result;
        }

        private static SyncJobPublish PublishRow(string name, string className, string cron, int enable = 1)
        {
            // Enable defaults to 1; pass 0 for a row the manager must skip.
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
            // The row with Enable 0 is not scheduled at all.
            Assert.False(scheduler.CheckExists(new JobKey("off")).Result);
        }

        [Fact]
        public void PublishersRefuseRowWithoutCronOrNoRows()
        {
            TestHost.Clear("SyncJobPublish");
            // With no rows the manager throws a plain Exception with exactly this message.
            var none = Assert.Throws<Exception>(() => Selmevan.Amazon.Runer.Publishers.JobManager.Instance.AddJobToScheduler(NewScheduler()));
            Assert.Equal("未找需要启动的服务,请先配置再启动服务", none.Message);
            // A row with a null cron string is refused with a message that starts with the given
            // prefix.
            TestHost.Save(PublishRow("nocron", "Selmevan.Amazon.Runer.Publishers.OrderPulisherJob", null));
            var missing = Assert.Throws<Exception>(() => Selmevan.Amazon.Runer.Publishers.JobManager.Instance.AddJobToScheduler(NewScheduler()));
            Assert.StartsWith("当前添加的jobName", missing.Message);
        }

        [Fact]
        public void ManagersRefuseTwoRowsOfOneName()
        {
            TestHost.Clear("SyncJobPublish", "SyncJobProcess");
            TestHost.Save(PublishRow("orders", "Selmevan.Amazon.Runer.Publishers.OrderPulisherJob", "0/10 * * * * ?"), PublishRow("orders", "Selmevan.Amazon.Runer.Publishers.OrderRepairJob", "0/10 * * * * ?"));
            TestHost.Save(new SyncJob { JobName = "dellog", JobDescription = "dellog", JobDetailClassName = "Selmevan.Amazon.Runer.Processer.DelLogJob", CronString = "0 0 3 * * ?", Enable = 1, CreateDate = DateTime.Now },
                new SyncJob { JobName = "dellog", JobDescription = "dellog", JobDetailClassName = "Selmevan.Amazon.Runer.Processer.DelLogJob", CronString = "0 0 4 * * ?", Enable = 1, CreateDate = DateTime.Now });
            // Both managers schedule rows by JobName, so a second row of the same name makes
            // Quartz throw ObjectAlreadyExistsException rather than replace the first.
            Assert.Throws<ObjectAlreadyExistsException>(() => Selmevan.Amazon.Runer.Publishers.JobManager.Instance.AddJobToScheduler(NewScheduler()));
            Assert.Throws<ObjectAlreadyExistsException>(() => Selmevan.Amazon.Runer.Processer.JobManager.Instance.AddJobToScheduler(NewScheduler()));
        }

        [Fact]
        public void ProcessersScheduleFromSyncJobProcess()
        {
            TestHost.Clear("SyncJobProcess");
            // The second row is disabled and has an empty class name; it must be skipped and
            // AddJobToScheduler must still return.
            TestHost.Save(new SyncJob { JobName = "dellog", JobDescription = "dellog", JobDetailClassName = "Selmevan.Amazon.Runer.Processer.DelLogJob", CronString = "0 0 3 * * ?", Enable = 1, CreateDate = DateTime.Now },
                new SyncJob { JobName = "noclass", JobDescription = "noclass", JobDetailClassName = "", CronString = "0 0 3 * * ?", Enable = 0, CreateDate = DateTime.Now });
            var scheduler = Selmevan.Amazon.Runer.Processer.JobManager.Instance.AddJobToScheduler(NewScheduler());
            Assert.Equal("DelLogJob", scheduler.GetJobDetail(new JobKey("dellog")).Result.JobType.Name);
            Assert.False(scheduler.CheckExists(new JobKey("noclass")).Result);
        }

        [Fact]
        public void RunerEndsOnSigtermAfterAJobThatReadsAToken()
        {
            var shop = TestHost.SeedShop();
            TestHost.RefreshShopToken();
            TestHost.Purge("FBAStockReportStepOne");
            TestHost.Purge("FBAStockReportStepTwo");
            TestHost.SeedTask(shop, "FBAStockReportStepOne", "");
            // The publisher puts one task on the step-one queue, which the scheduled processer job
            // below consumes inside the Runer.
            TestHost.RunJob<FBAStockReportPublisherJob>();
            TestHost.Clear("SyncJobProcess");
            // The cron string * * * * * ? fires every second, so the job runs soon after the Runer
            // starts.
            TestHost.Save(new SyncJob { JobName = "fbaone", JobDescription = "fbaone", JobDetailClassName = "Selmevan.Amazon.Runer.Processer.JobDetail.FBAStockReportStepOneProcesserJob", CronString = "* * * * * ?", Enable = 1, CreateDate = DateTime.Now });

            // The Runer in processer mode from a copy of this folder, on the tests' own databases.
            string folder = Path.Combine(Path.GetTempPath(), "runer-" + Guid.NewGuid());
            // Copies the test output folder with the build output, skipping paths that start with
            // data or logs.
            foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*", SearchOption.AllDirectories))
            {
                string relative = Path.GetRelativePath(AppContext.BaseDirectory, file);
                if (relative.StartsWith("data") || relative.StartsWith("logs"))
                    continue;
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, relative)));
                File.Copy(file, Path.Combine(folder, relative));
            }
            var settings = JObject.Parse(File.ReadAllText(Path.Combine(folder, "appsettings.json")));
            // Switches the copied Runer to processer mode through the TaskRunner Coumter setting.
            settings["TaskRunner"]["Coumter"] = "Processer";
            foreach (var connection in ((JObject)settings["ConnectionStrings"]).Properties())
            {
                var builder = new SqliteConnectionStringBuilder((string)connection.Value);
                // Resolves each relative SQLite path against the test folder, so the Runer,
                // running from the temporary copy, opens the same database files the test seeded.
                builder.DataSource = Path.GetFullPath(builder.DataSource, AppContext.BaseDirectory);
                connection.Value = builder.ToString();
            }
            File.WriteAllText(Path.Combine(folder, "appsettings.json"), settings.ToString());

            // Stdout is redirected so the shutdown text can be checked; the handler below gathers
            // its lines.
            var runer = Process.Start(new ProcessStartInfo("dotnet", "Selmevan.Amazon.Runer.dll") { WorkingDirectory = folder, RedirectStandardOutput = true });
            string output = "";
            runer.OutputDataReceived += (sender, e) => output += e.Data + "\n";
            runer.BeginOutputReadLine();
            try
            {
                using (var connection = RabbitMqClientFactory.getConnectionFactory("/"))
                using (var channel = connection.CreateModel())
                {
                    var deadline = DateTime.Now.AddMinutes(1);
                    // Polls every half second for up to a minute until the step-two queue has a
                    // message, which shows the scheduled step-one job ran inside the Runer.
                    while (channel.MessageCount("FBAStockReportStepTwo") == 0 && DateTime.Now < deadline)
                        System.Threading.Thread.Sleep(500);
                    // The step-one job asked for its reports with the shop's cached token.
                    Assert.NotEqual(0u, channel.MessageCount("FBAStockReportStepTwo"));
                }
                // kill -TERM sends SIGTERM, and the Runer then gets 20 seconds to end.
                Process.Start("kill", "-TERM " + runer.Id).WaitForExit();
                Assert.True(runer.WaitForExit(20000), "the Runer did not end after SIGTERM");
                // WaitForExit without a timeout also waits until redirected output has been read,
                // so output is complete before the check.
                runer.WaitForExit();
                // The exact text must appear in stdout after shutdown.
                Assert.Contains("结束成功", output);
            }
            finally
            {
                // Runs even when an assertion fails: a Runer still running is killed before its
                // temporary folder is deleted.
                if (!runer.HasExited)
                    runer.Kill();
                Directory.Delete(folder, true);
            }
        }
    }
}
