/*
 * Tests the FBA inbound shipment jobs against the local seller API: paging through shipments,
 * fetching their items, refreshing statuses, and queuing item fetches for open ERP shipments.
 * Setup seeds a shop, caches its token, empties the shipment tables and purges the three queues,
 * so each test starts from the same state. Tasks reach the jobs either through a publisher or
 * through the Queue helper. Each message is an MQTaskInfo whose Task.ParamsString carries the job
 * parameters, which Params extracts for the checks on what the jobs queue onward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Selmevan.Amazon.Database.ERP;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.ERP;
using Selmevan.Amazon.Publishers;
using Selmevan.Amazon.Runer.Processer;
using Selmevan.Amazon.Services;
using Selmevan.Amazon.Services.Publisher;
using Xunit;

namespace Backend.Tests
{
    /// <summary>FBA inbound shipments: lists, their items and status updates, from the seller-API stand-in.</summary>
    public class ShipmentTests
    {
        /// <summary>
        /// The queues the shipment jobs read and write. Setup purges all three so messages left by
        /// an earlier test are not consumed.
        /// </summary>
        private static readonly string[] Queues = { "shipdata", "shipdatadetails", "updateshipdatastatus" };

        private static AmazonShop Setup()
        {
            var shop = TestHost.SeedShop();
            TestHost.RefreshShopToken();
            TestHost.Clear("ShipmentData", "ShipFromAddress", "ShipmentDataDetails");
            foreach (var queue in Queues)
                TestHost.Purge(queue);
            return shop;
        }

        /// <summary>
        /// One entry of shipments.json. Its ShipFromAddress is expected to be stored as a
        /// ShipFromAddress row linked through the shipment's AddressId.
        /// </summary>
        private static object Shipment(string id, string status)
        {
            return new
            {
                SellerId = TestHost.SellerId, MarketplaceId = TestHost.MarketplaceId, LastUpdatedDate = "2024-05-02T10:00:00Z",
                ShipmentId = id, ShipmentName = "S-" + id, ShipmentStatus = status, DestinationFulfillmentCenterId = "ONT8",
                ShipFromAddress = new { Name = "W", AddressLine1 = "1 St", City = "C", StateOrProvinceCode = "CA", CountryCode = "US", PostalCode = "90001" }
            };
        }

        /// <summary>
        /// A shipment already in the database, marked with ServerName old so a later rewrite by a
        /// job can be told apart.
        /// </summary>
        private static ShipmentData Stored(string id, string status)
        {
            return new ShipmentData { ShipmentId = id, ShipmentStatus = status, ShopName = TestHost.ShopName, CreateTime = DateTime.Now, UpdateTime = DateTime.Now, ServerName = "old" };
        }

        /// <summary>Puts one task of the shop on the queue of the same name, as the publishers build it.</summary>
        private static void Queue(AmazonShop shop, string queue, string paramsString)
        {
            // Reads the tasks back through GetTaskInfoList and keeps only the seeded one. This
            // matters when a test calls Queue twice for the same queue, because the first task
            // would otherwise be queued again.
            var task = TestHost.SeedTask(shop, queue, paramsString);
            new MQTaskService().AddTaskInfoToMQ(new LocalTaskService().GetTaskInfoList(queue).Where(x => x.Task.TaskInfoId == task.TaskInfoId).ToList());
        }

        private static string Params(string message)
        {
            return JsonConvert.DeserializeObject<MQTaskInfo>(message).Task.ParamsString;
        }

        [Fact]
        public void ShipDataStoresPageQueuesNextPageAndDetails()
        {
            var shop = Setup();
            // Page size of the local seller API, 100 unless SELLERAPI_PAGE is set. One shipment
            // more than a page forces a second page: with 100, the first run stores 100 and the
            // replay stores the last one.
            var page = int.Parse(Environment.GetEnvironmentVariable("SELLERAPI_PAGE") ?? "100");
            TestHost.WriteSellerApi("shipments.json", Enumerable.Range(1, page + 1).Select(i => Shipment("FBA" + i, "WORKING")).ToList());
            TestHost.SeedTask(shop, "shipdata", "{\"StarTime\":\"2024-05-01 00:00:00\",\"EndTime\":\"2024-05-04 00:00:00\",\"NextToken\":\"\"}");
            // TaskPublisher queues the task and rewrites its stored window. The assert only looks
            // for the day after the old end time in the parameters.
            new TaskPublisher().Publish();
            Assert.Contains("2024-05-05", TestHost.Rows<TaskInfo>().Single().ParamsString);

            TestHost.RunJob<SimpleProcesserJob>();
            var rows = TestHost.Rows<ShipmentData>();
            Assert.Equal(page, rows.Count);
            var first = rows.Single(x => x.ShipmentId == "FBA1");
            Assert.Equal(TestHost.ShopName, first.ShopName);
            Assert.Equal("90001", TestHost.Rows<ShipFromAddress>().Single(x => x.Id == first.AddressId).PostalCode);
            // Each stored shipment from the first page is expected to get its own details message,
            // in list order.
            var details = TestHost.Drain("shipdatadetails");
            Assert.Equal(page, details.Count);
            Assert.Contains("\"ShipmentId\":\"FBA1\"", Params(details[0]));

            // A full page makes the job requeue the task with the API's NextToken. Replaying that
            // message fetches the last shipment, and with no further token nothing is queued
            // again.
            var next = TestHost.Drain("shipdata").Single();
            Assert.False(string.IsNullOrEmpty(JsonConvert.DeserializeObject<ProcesserTaskTypeViewData>(Params(next)).NextToken));
            TestHost.Publish("shipdata", next);
            TestHost.RunJob<SimpleProcesserJob>();
            Assert.Equal(page + 1, TestHost.Rows<ShipmentData>().Count);
            Assert.Empty(TestHost.Drain("shipdata"));
        }

        [Fact]
        public void ShipDataErrorRequeuesTaskUnlessUnauthorized()
        {
            var shop = Setup();
            TestHost.WriteSellerApi("shipments.json", new[] { Shipment("FBAE1", "WORKING") });
            // Error case: a task with no time window is expected to go back on the queue with its
            // parameters untouched.
            Queue(shop, "shipdata", "{\"NextToken\":\"\"}");
            TestHost.RunJob<SimpleProcesserJob>();
            Assert.Equal("{\"NextToken\":\"\"}", Params(TestHost.Drain("shipdata").Single()));

            // With issued_tokens.json emptied, the call is unauthorized, so the task is expected
            // to be dropped and nothing stored.
            TestHost.WriteSellerApi("issued_tokens.json", "{}");
            Queue(shop, "shipdata", "{\"StarTime\":\"2024-05-01 00:00:00\",\"EndTime\":\"2024-05-04 00:00:00\"}");
            TestHost.RunJob<SimpleProcesserJob>();
            Assert.Empty(TestHost.Drain("shipdata"));
            Assert.Empty(TestHost.Rows<ShipmentData>());
        }

        [Fact]
        public void ShipDataDetailsReplacesItemsOfEachShipmentOfTheBatch()
        {
            var shop = Setup();
            TestHost.WriteSellerApi("shipments.json", new[] { Shipment("FBAD1", "WORKING"), Shipment("FBAD2", "SHIPPED") });
            TestHost.WriteSellerApi("shipment_items.json", new Dictionary<string, object[]>
            {
                { "FBAD1", new object[] { new { ShipmentId = "FBAD1", SellerSKU = "A-1", FulfillmentNetworkSKU = "X1", QuantityShipped = 5, QuantityReceived = 2, QuantityInCase = 0 },
                                          new { ShipmentId = "FBAD1", SellerSKU = "A-2", FulfillmentNetworkSKU = "X2", QuantityShipped = 3, QuantityReceived = 0, QuantityInCase = 0 } } },
                { "FBAD2", new object[] { new { ShipmentId = "FBAD2", SellerSKU = "B-1", FulfillmentNetworkSKU = "X3", QuantityShipped = 7, QuantityReceived = 7, QuantityInCase = 1 } } }
            });
            // An old item of FBAD1 that must disappear, which shows that items are replaced rather
            // than appended.
            TestHost.Save(new ShipmentDataDetail { ShipmentId = "FBAD1", SellerSKU = "OLD", CreateTime = DateTime.Now, UpdateTime = DateTime.Now, ServerName = "old" });
            // One task carries both shipments as a comma-separated ShipmentId list, the batch form
            // the item job below produces.
            Queue(shop, "shipdatadetails", "{\"ShipmentId\":\"FBAD1,FBAD2\"}");

            TestHost.RunJob<SimpleProcesserDetailJob>();
            var rows = TestHost.Rows<ShipmentDataDetail>();
            Assert.Equal(new[] { "A-1", "A-2" }, rows.Where(x => x.ShipmentId == "FBAD1").Select(x => x.SellerSKU).OrderBy(x => x));
            Assert.Equal(7m, rows.Single(x => x.ShipmentId == "FBAD2").QuantityReceived);
        }

        [Fact]
        public void StatusUpdateTakesTheStandInStatusOfOpenShipments()
        {
            Setup();
            TestHost.WriteSellerApi("shipments.json", new[] { Shipment("FBAU1", "CLOSED") });
            // FBAU1 is stored as WORKING while the API says CLOSED. FBAU2 is already CLOSED, so it
            // is not an open shipment.
            TestHost.Save(Stored("FBAU1", "WORKING"), Stored("FBAU2", "CLOSED"));
            new UpdateShipDataStatus().Publish();

            TestHost.RunJob<UpdateProcesserJob>();
            var row = TestHost.Rows<ShipmentData>().Single(x => x.ShipmentId == "FBAU1");
            Assert.Equal("CLOSED", row.ShipmentStatus);
            // The ServerName change from old shows that the job rewrote the row.
            Assert.Equal("local", row.ServerName);
            Assert.Empty(TestHost.Drain("updateshipdatastatus"));
        }

        [Fact]
        public void ShipDataItemJobQueuesOpenErpShipmentsInBatchesOfFive()
        {
            Setup();
            TestHost.ClearErp("JXC_FBAPlanStockOut");
            using (var erp = new ErpDatabaseContext())
            {
                // Six plans are on the way and FBAI7 has ended. With matching stored shipments,
                // the six open ones are expected in batches of five: FBAI1 to FBAI5, then FBAI6.
                erp.FBAPlanStockOuts.AddRange(Enumerable.Range(1, 7).Select(i => new FBAPlanStockOut
                {
                    PlanNo = "FBAI" + i, AccountNo = TestHost.ShopName, CreateUser = "test", CreateDate = DateTime.Now, FBAWarehouseCode = "ONT8",
                    Status = i == 7 ? FBAStatusType.End : FBAStatusType.OnTheWay
                }));
                erp.SaveChanges();
            }
            // Each row is cast to object because Save takes params object[].
            TestHost.Save(Enumerable.Range(1, 7).Select(i => (object)Stored("FBAI" + i, "WORKING")).ToArray());

            TestHost.RunJob<SimpleUpdateShipDataItemJob>();
            var batches = TestHost.Drain("shipdatadetails").Select(x => JsonConvert.DeserializeObject<ShopInfoDetailViewData>(Params(x)).ShipmentId).ToList();
            Assert.Equal(new[] { "FBAI1,FBAI2,FBAI3,FBAI4,FBAI5", "FBAI6" }, batches);
        }
    }
}
