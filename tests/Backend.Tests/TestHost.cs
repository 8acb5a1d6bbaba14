/*
 * Shared helpers over the services that stubs/start-hosts.sh starts. They reset and seed the
 * databases, write the local seller API's data files, purge, drain and publish RabbitMQ queues,
 * and run a single Quartz job to completion. SeedShop is the usual first call: it wipes the shop
 * and task tables and registers the shop's refresh token in tokens.json, after which
 * RefreshShopToken can cache an access token. Because every test shares these tables, queues and
 * files, the assembly attribute turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Quartz;
using Quartz.Impl;
using RabbitMQ.Client;
using Selmevan.Amazon.Database.ERP;
using Selmevan.Amazon.Database.Processer;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests
{
    /// <summary>
    /// What the tests share: the stand-in databases, RabbitMQ, Redis and the seller-API stand-in's
    /// data folder (all started by stubs/start-hosts.sh), and a way to run a job through Quartz.
    /// </summary>
    public static class TestHost
    {
        /// <summary>
        /// TEST_SHOP picks the shop name, and the seller ID and refresh token derive from it. With
        /// the default name the seller ID is A1TESTSHOP.
        /// </summary>
        public static readonly string ShopName = Environment.GetEnvironmentVariable("TEST_SHOP") ?? "TestShop";
        public static readonly string SellerId = "A1" + ShopName.ToUpperInvariant();
        public static readonly string RefreshToken = "Atzr|refresh-token-of-" + ShopName;
        /// <summary>
        /// SELLERAPI_PORT sets the port, 5080 by default. SeedShop stores this URL as the endpoint,
        /// so the jobs call the local API.
        /// </summary>
        public static readonly string SellerApiUrl = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("SELLERAPI_PORT") ?? "5080");
        public const string MarketplaceId = "ATVPDKIKX0DER";

        public static string SellerApiData
        {
            get
            {
                // Walks up from the test binaries to the folder holding Backend.slnx. This search
                // runs before SELLERAPI_DATA is read, so the solution file must be found even when
                // that override is set.
                var dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "Backend.slnx")))
                    dir = dir.Parent;
                return Environment.GetEnvironmentVariable("SELLERAPI_DATA") ?? Path.Combine(dir.FullName, "stubs", "sellerapi", "data");
            }
        }

        /// <summary>Writes one data file of the seller-API stand-in.</summary>
        public static void WriteSellerApi(string name, object data)
        {
            var path = Path.Combine(SellerApiData, name);
            // Creates subfolders such as documents on demand.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Strings are written as is, for flat files and raw JSON; anything else is serialized
            // to JSON.
            File.WriteAllText(path, data as string ?? JsonConvert.SerializeObject(data));
        }

        /// <summary>Empties the given tables of the Amazon database.</summary>
        public static void Clear(params string[] tables)
        {
            using (var db = new AmazomDatabaseContext())
            {
                // The connection is opened once, so every DELETE runs on the same connection of
                // this context.
                db.Database.OpenConnection();
                foreach (var table in tables)
                    db.Database.ExecuteSqlRaw("DELETE FROM [" + table + "]");
            }
        }

        /// <summary>
        /// Same as Clear, but for the ERP database.
        /// </summary>
        public static void ClearErp(params string[] tables)
        {
            using (var db = new ErpDatabaseContext())
            {
                db.Database.OpenConnection();
                foreach (var table in tables)
                    db.Database.ExecuteSqlRaw("DELETE FROM [" + table + "]");
            }
        }

        /// <summary>
        /// Rows of different entity types are saved in one SaveChanges. The generated keys are then
        /// set on the passed objects, which SeedShop relies on.
        /// </summary>
        public static void Save(params object[] rows)
        {
            using (var db = new AmazomDatabaseContext())
            {
                db.AddRange(rows);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// A fresh context each call, so rows written by jobs in other contexts are seen.
        /// </summary>
        public static List<T> Rows<T>() where T : class
        {
            using (var db = new AmazomDatabaseContext())
                return db.Set<T>().ToList();
        }

        /// <summary>
        /// One enabled shop on an endpoint that points at the seller-API stand-in, authorised for
        /// one marketplace, with its refresh token known to the stand-in.
        /// </summary>
        public static AmazonShop SeedShop()
        {
            // After this clear, exactly one shop, endpoint and marketplace exist, so jobs that
            // loop over shops see only this one.
            Clear("ShopMarketplaces", "AmazonMarketplaces", "AmazonEndpoints", "AmazonShops", "TaskInfo", "TaskType");
            var endpoint = new AmazonEndpoint { SellingArea = "NA", AWSArea = "us-east-1", EndpointUrl = SellerApiUrl, IsEnable = true, OperationUser = "test", OperationDate = DateTime.Now };
            // Saved first because both the marketplace and the shop need its generated EndpointId.
            Save(endpoint);
            var marketplace = new AmazonMarketplace { CountryCode = "US", CountryName = "United States", IsEnable = true, MarketplaceId = MarketplaceId, EndpointId = endpoint.EndpointId, OperationUser = "test", OperationDate = DateTime.Now };
            // An expiry in the past makes the shop due for a token refresh.
            var shop = new AmazonShop { ShopName = ShopName, DisplayName = ShopName, SellerID = SellerId, EndpointId = endpoint.EndpointId, IsEnable = true, CreateUser = "test", CreateDate = DateTime.Now, RefreshToken = RefreshToken, AccessTokenExpiresData = DateTime.Now.AddMinutes(-1) };
            Save(marketplace, shop);
            // The link uses the marketplace row key, marketplace.Id, not the MarketplaceId string.
            Save(new ShopMarketplace { ShopId = shop.ShopId, MarketplaceId = marketplace.Id });
            // Registers the shop's refresh token with the local API, mapped to its seller ID.
            WriteSellerApi("tokens.json", new Dictionary<string, string> { { RefreshToken, SellerId } });
            return shop;
        }

        /// <summary>An enabled task of the shop for the task type named like the queue.</summary>
        public static TaskInfo SeedTask(AmazonShop shop, string taskName, string paramsString)
        {
            using (var db = new AmazomDatabaseContext())
            {
                // Reuses a task type of the same name, so several tasks of one queue in a test
                // share one type. SeedShop clears the types between tests.
                var type = db.TaskType.FirstOrDefault(x => x.TaskName == taskName);
                if (type == null)
                {
                    type = new TaskType { TaskName = taskName, IsEnable = true };
                    db.TaskType.Add(type);
                    db.SaveChanges();
                }
                // ParamsString is stored exactly as given, empty included. ParamsClassType is the
                // same for every seeded task.
                var task = new TaskInfo { CreateData = DateTime.Now, ShopID = shop.ShopId, TaskTypeId = type.Id, IsEnable = true, ParamsClassType = "Selmevan.Amazon.Entity.ProcesserTaskTypeViewData", ParamsString = paramsString };
                db.TaskInfo.Add(task);
                db.SaveChanges();
                return task;
            }
        }

        /// <summary>Gets the shop a token from the stand-in and caches it in Redis db 4 as the token job does.</summary>
        public static void RefreshShopToken()
        {
            new Selmevan.Amazon.Service.RespApi.AmazonReportApiService().RefreshConfigs();
        }

        public static void Purge(string queue, string virtualHost = "/")
        {
            using (var connection = RabbitMqClientFactory.getConnectionFactory(virtualHost))
            using (var channel = connection.CreateModel())
            {
                // Declaring first keeps a purge of a not-yet-existing queue from failing. The
                // durable, non-exclusive, non-auto-delete arguments must match any existing
                // declaration, or the broker rejects the call.
                channel.QueueDeclare(queue, true, false, false, null);
                channel.QueuePurge(queue);
            }
        }

        /// <summary>Takes every message now on the queue.</summary>
        public static List<string> Drain(string queue, string virtualHost = "/")
        {
            var messages = new List<string>();
            using (var connection = RabbitMqClientFactory.getConnectionFactory(virtualHost))
            using (var channel = connection.CreateModel())
            {
                channel.QueueDeclare(queue, true, false, false, null);
                BasicGetResult result;
                // BasicGet with auto-ack removes each message as it is read and returns null once
                // the queue is empty, so messages that arrive later are left in place.
                while ((result = channel.BasicGet(queue, true)) != null)
                    messages.Add(Encoding.UTF8.GetString(result.Body.ToArray()));
            }
            return messages;
        }

        public static void Publish(string queue, object message, string virtualHost = "/")
        {
            // A string goes out unchanged, so a drained message can be replayed as it was. Other
            // objects are sent as JSON.
            new RabbitUtil().publishMsg(queue, message as string ?? JsonConvert.SerializeObject(message), virtualHost);
        }

        /// <summary>
        /// Runs the job once through a Quartz scheduler of its own and waits until it has finished.
        /// </summary>
        public static void RunJob<TJob>() where TJob : IJob
        {
            RunJob(typeof(TJob));
        }

        public static void RunJob(Type jobType)
        {
            // A unique instance name gives each run its own scheduler, since StdSchedulerFactory
            // returns an existing scheduler of the same name.
            var factory = new StdSchedulerFactory(new NameValueCollection { { "quartz.scheduler.instanceName", "test-" + Guid.NewGuid() } });
            var scheduler = factory.GetScheduler().Result;
            var listener = new DoneListener();
            scheduler.ListenerManager.AddJobListener(listener);
            // Every job receives IsFull 0 in its job data. The trigger fires once, immediately.
            scheduler.ScheduleJob(JobBuilder.Create(jobType).WithIdentity(jobType.Name).UsingJobData("IsFull", 0).Build(), TriggerBuilder.Create().StartNow().Build()).Wait();
            // The listener is added and the job scheduled before Start, so the single firing
            // cannot be missed.
            scheduler.Start().Wait();
            try
            {
                // Quartz calls JobWasExecuted even when the job throws, so a failing job still
                // completes Done. Only a run longer than two minutes fails here.
                Assert.True(listener.Done.Task.Wait(TimeSpan.FromMinutes(2)), jobType.Name + " did not finish");
            }
            finally
            {
                // A job that did not finish is not waited for, so the test fails instead of hanging.
                scheduler.Shutdown(listener.Done.Task.IsCompleted).Wait();
            }
        }

        /// <summary>
        /// Signals Done after the first execution. TrySetResult ignores any later call.
        /// </summary>
        private class DoneListener : IJobListener
        {
            public TaskCompletionSource<bool> Done { get; } = new TaskCompletionSource<bool>();
            /// <summary>
            /// Listener names must be unique per scheduler, and each run has its own scheduler, so
            /// the fixed name does not clash.
            /// </summary>
            public string Name => "done";
            public Task JobToBeExecuted(IJobExecutionContext context, CancellationToken cancellationToken = default) => Task.CompletedTask;
            public Task JobExecutionVetoed(IJobExecutionContext context, CancellationToken cancellationToken = default) => Task.CompletedTask;
            public Task JobWasExecuted(IJobExecutionContext context, JobExecutionException jobException, CancellationToken cancellationToken = default)
            {
                Done.TrySetResult(true);
                return Task.CompletedTask;
            }
        }
    }
}
