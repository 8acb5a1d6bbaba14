/*
 * Runs each publisher job of the Runer once against seeded shops, tasks and shipments, then reads
 * the messages it left on the named queues and checks them. Each test purges its queues before
 * RunJob, so the Single helper sees only that run's output. Single demands exactly one message and
 * turns it into an MQTaskInfo. Window is the stored task parameter most tests seed. Jobs that move
 * a window are checked by rereading the task row through TestHost.Rows.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Selmevan.Amazon.Database.ERP;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.ERP;
using Selmevan.Amazon.Runer.Publishers;
using Selmevan.Amazon.Runer.Publishers.JobDetails;
using Xunit;

namespace Backend.Tests
{
    /// <summary>The publisher jobs of the Runer put their tasks on RabbitMQ.</summary>
    public class PublisherTests
    {
        /// <summary>
        /// A one-day window with an empty NextToken. TaskPublisherJob is expected to push both ends
        /// forward a day, while OrderRepairJob and SettlementReportPulisherJob work from today
        /// instead.
        /// </summary>
        private const string Window = "{\"StarTime\":\"2026-01-01 00:00:00\",\"EndTime\":\"2026-01-02 00:00:00\",\"NextToken\":\"\"}";

        /// <summary>
        /// Fails unless the queue held exactly one message, so a job that queues a task twice, or
        /// also queues a disabled task, breaks the test here.
        /// </summary>
        private static MQTaskInfo Single(string queue)
        {
            var messages = TestHost.Drain(queue);
            Assert.Single(messages);
            return JsonConvert.DeserializeObject<MQTaskInfo>(messages[0]);
        }

        [Fact]
        public void OrderPulisherJobQueuesEnabledOrderListTasks()
        {
            var shop = TestHost.SeedShop();
            var task = TestHost.SeedTask(shop, "orderlist", Window);
            var disabled = TestHost.SeedTask(shop, "orderlist", Window);
            // The second task is disabled straight in the database after seeding, so the job has
            // to read IsEnable itself; Single then shows only the enabled task went out.
            using (var db = new Selmevan.Amazon.Database.Processer.AmazomDatabaseContext())
            {
                db.TaskInfo.Find(disabled.TaskInfoId).IsEnable = false;
                db.SaveChanges();
            }
            TestHost.Purge("orderlist");
            TestHost.RunJob<OrderPulisherJob>();
            var info = Single("orderlist");
            Assert.Equal(task.TaskInfoId, info.Task.TaskInfoId);
            // Beside the task, the message carries the shop, its seller API endpoint and its one
            // marketplace.
            Assert.Equal(TestHost.ShopName, info.Shop.ShopName);
            Assert.Equal(TestHost.SellerApiUrl, info.Endpoint.EndpointUrl);
            Assert.Equal(TestHost.MarketplaceId, info.AmazonMarketplaces.Single().MarketplaceId);
        }

        [Fact]
        public void OrderRepairJobQueuesYesterdaysWindow()
        {
            TestHost.SeedTask(TestHost.SeedShop(), "orderlist", Window);
            TestHost.Purge("orderlist");
            TestHost.RunJob<OrderRepairJob>();
            // The repair window does not come from the seeded one: it spans yesterday's midnight
            // to today's, and IsRepair marks it.
            var param = JsonConvert.DeserializeObject<ProcesserTaskTypeViewData>(Single("orderlist").Task.ParamsString);
            Assert.Equal(DateTime.Today.AddDays(-1), param.StarTime);
            Assert.Equal(DateTime.Today, param.EndTime);
            Assert.True(param.IsRepair);
        }

        [Fact]
        public void SettlementReportPulisherJobQueuesYesterdayAndMovesTaskToToday()
        {
            var task = TestHost.SeedTask(TestHost.SeedShop(), "SettlementReport", Window);
            TestHost.Purge("SettlementReport");
            TestHost.RunJob<SettlementReportPulisherJob>();
            // Two results are checked: the queued SettlementReportViewData covers yesterday to
            // today, and the stored task row moves on to today to tomorrow. On day D that is D-1
            // to D sent and D to D+1 saved.
            var sent = JsonConvert.DeserializeObject<SettlementReportViewData>(Single("SettlementReport").Task.ParamsString);
            Assert.Equal(DateTime.Today.AddDays(-1), sent.AvailableFromDate);
            Assert.Equal(DateTime.Today, sent.AvailableToDate);
            var saved = JsonConvert.DeserializeObject<ProcesserTaskTypeViewData>(TestHost.Rows<TaskInfo>().Single(x => x.TaskInfoId == task.TaskInfoId).ParamsString);
            Assert.Equal(DateTime.Today, saved.StarTime);
            Assert.Equal(DateTime.Today.AddDays(1), saved.EndTime);
        }

        [Fact]
        public void TaskPublisherJobQueuesShipDataAndOpenShipmentStatuses()
        {
            var shop = TestHost.SeedShop();
            var task = TestHost.SeedTask(shop, "shipdata", Window);
            // Clearing ShipmentData leaves only the two shipments below, so at most one open
            // shipment can reach updateshipdatastatus.
            TestHost.Clear("ShipmentData");
            TestHost.Save(Shipment("FBAOPEN", "WORKING"), Shipment("FBADONE", "CLOSED"));
            TestHost.Purge("shipdata");
            TestHost.Purge("updateshipdatastatus");
            TestHost.RunJob<TaskPublisherJob>();
            Assert.Equal(task.TaskInfoId, Single("shipdata").Task.TaskInfoId);
            var saved = JsonConvert.DeserializeObject<ProcesserTaskTypeViewData>(TestHost.Rows<TaskInfo>().Single(x => x.TaskInfoId == task.TaskInfoId).ParamsString);
            // The saved window is the seeded one shifted by a day: each end gains one day and the
            // length stays one day.
            Assert.Equal(new DateTime(2026, 1, 2), saved.StarTime);
            Assert.Equal(new DateTime(2026, 1, 3), saved.EndTime);
            var status = JsonConvert.DeserializeObject<ShipmentData>(Single("updateshipdatastatus").Task.ParamsString);
            // Only the WORKING shipment is queued for a status update; were the CLOSED one queued
            // too, Single would fail.
            Assert.Equal("FBAOPEN", status.ShipmentId);
        }

        [Fact]
        public void UpdateShipDataItemPublisherJobQueuesOpenErpShipmentsInFives()
        {
            TestHost.SeedShop();
            TestHost.Clear("ShipmentData");
            TestHost.ClearErp("JXC_FBAPlanStockOut");
            using (var erp = new ErpDatabaseContext())
            {
                // ERP rows: FBA0 to FBA6 on the way and FBA9 ended. FBA7 and FBA8 get none, while
                // all ten exist locally as WORKING, so the ERP side decides which go out.
                for (int i = 0; i < 7; i++)
                    erp.FBAPlanStockOuts.Add(PlanStockOut("FBA" + i, FBAStatusType.OnTheWay));
                erp.FBAPlanStockOuts.Add(PlanStockOut("FBA9", FBAStatusType.End));
                erp.SaveChanges();
            }
            for (int i = 0; i < 10; i++)
                TestHost.Save(Shipment("FBA" + i, "WORKING"));
            TestHost.Purge("shipdatadetails");
            TestHost.RunJob<UpdateShipDataItemPublisherJob>();
            var batches = TestHost.Drain("shipdatadetails").Select(m => JsonConvert.DeserializeObject<ShopInfoDetailViewData>(JsonConvert.DeserializeObject<MQTaskInfo>(m).Task.ParamsString).ShipmentId).ToList();
            // Seven matching ids split into comma-joined batches of five: FBA0 to FBA4, then
            // FBA5,FBA6. FBA7, FBA8 and the ended FBA9 are left out, and sorting removes any
            // dependence on message order.
            Assert.Equal(new[] { "FBA0,FBA1,FBA2,FBA3,FBA4", "FBA5,FBA6" }, batches.OrderBy(x => x).ToArray());
        }

        [Theory]
        [InlineData(typeof(FBAStockReportPublisherJob), "FBAStockReportStepOne")]
        [InlineData(typeof(ListingReportPublisherJob), "ListingReportStepOne")]
        [InlineData(typeof(ReportPublisherJob), "ReportStepOne")]
        public void ReportPublisherJobsQueueTheirStepOneTasks(Type job, string queue)
        {
            // Each report publisher gets a task with empty parameters and must queue that task,
            // matched by its id, to its own step-one queue.
            var task = TestHost.SeedTask(TestHost.SeedShop(), queue, "");
            TestHost.Purge(queue);
            TestHost.RunJob(job);
            Assert.Equal(task.TaskInfoId, Single(queue).Task.TaskInfoId);
        }

        /// <summary>
        /// Open or closed shipment of the test shop; only the id and status differ between calls.
        /// </summary>
        private static ShipmentData Shipment(string id, string status)
        {
            return new ShipmentData { ShipmentId = id, ShipmentStatus = status, ShopName = TestHost.ShopName, CreateTime = DateTime.Now, UpdateTime = DateTime.Now, ServerName = "test" };
        }

        /// <summary>
        /// ERP plan row whose PlanNo and StockOutNo both hold the shipment id and whose AccountNo
        /// holds the shop name.
        /// </summary>
        private static FBAPlanStockOut PlanStockOut(string shipmentId, FBAStatusType status)
        {
            return new FBAPlanStockOut { PlanNo = shipmentId, StockOutNo = shipmentId, AccountNo = TestHost.ShopName, FBAWarehouseCode = "ONT8", Status = status, CreateUser = "test", CreateDate = DateTime.Now, PlanDeliveryDate = DateTime.Today };
        }
    }
}
