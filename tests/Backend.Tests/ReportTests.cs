/*
 * Drives the report processer jobs step by step against a local seller API whose files the tests
 * write. created_reports.json collects every report a job requests, reports.json holds the status
 * a job reads back, and the document file named after DocId is what every step-four job downloads.
 * Each test seeds one step, either by publishing a hand-built task or by running the real
 * publisher. It then runs one processer job and checks the next queue, the created reports or the
 * stored rows. Three flows are covered: FBA stock (steps one, two, four), report (steps one, two,
 * four) and listing V2 (request, status, document). Listing V2 passes bare SettlementReportItem
 * messages instead of MQTaskInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Selmevan.Amazon.Database.ERP;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.ERP;
using Selmevan.Amazon.Entity.Report;
using Selmevan.Amazon.Entity.Report.FBA;
using Selmevan.Amazon.Runer.Processer.JobDetail;
using Selmevan.Amazon.Runer.Publishers.JobDetails;
using Xunit;

namespace Backend.Tests
{
    /// <summary>The seller-API report jobs: FBA stock steps, report steps and the listing V2 flow.</summary>
    public class ReportTests
    {
        /// <summary>
        /// Every status entry and every step-four task points at this id, so one document file
        /// serves all tests; the step-four tests rewrite it before each run.
        /// </summary>
        private const string DocId = "DOC-TEST-1";

        /// <summary>A shop with a live token, its queues emptied, and no reports the stand-in made before.</summary>
        private static AmazonShop Shop(params string[] queues)
        {
            var shop = TestHost.SeedShop();
            TestHost.RefreshShopToken();
            TestHost.WriteSellerApi("created_reports.json", "[]");
            foreach (var queue in queues)
                TestHost.Purge(queue);
            return shop;
        }

        /// <summary>A finished (or other status) report of the shop's seller with the test document.</summary>
        private static void Report(string reportId, string reportType, string status)
        {
            // processingEndTime, five minutes after createdTime, is the instant the FBA step-two
            // test expects back as CompleteDate in UTC.
            TestHost.WriteSellerApi("reports.json", new[] { new { sellerId = TestHost.SellerId, reportId, reportType, processingStatus = status, marketplaceIds = new[] { TestHost.MarketplaceId }, createdTime = "2024-05-01T00:00:00Z", processingEndTime = "2024-05-01T00:05:00Z", reportDocumentId = DocId } });
        }

        private static void PublishTask(AmazonShop shop, string queue, object viewData)
        {
            // Skips the publisher: the message is built by hand, with a task type named after the
            // queue and the view data serialized into ParamsString, so one processer can run on
            // its own.
            TestHost.Publish(queue, new MQTaskInfo { Shop = shop, TaskType = new TaskType { TaskName = queue, IsEnable = true }, Task = new TaskInfo { ShopID = shop.ShopId, IsEnable = true, ParamsString = JsonConvert.SerializeObject(viewData) } });
        }

        private static GetReportDocumentViewData Document(string reportType)
        {
            // Step-four input with a fixed region and Guid; only the report type changes from
            // document to document.
            return new GetReportDocumentViewData { EndpointUrl = TestHost.SellerApiUrl, Region = "us-east-1", reportDocumentId = DocId, ReportType = reportType, Guid = "g1" };
        }

        private static string ParamsOf(string message)
        {
            return JsonConvert.DeserializeObject<MQTaskInfo>(message).Task.ParamsString;
        }

        private static SettlementReportItem Item(AmazonShop shop, string reportId)
        {
            // Listing V2 queues carry this item itself, not an MQTaskInfo; it holds the shop, the
            // endpoint and the shared document id.
            return new SettlementReportItem { shopId = shop.ShopId, shopName = shop.ShopName, sellerID = shop.SellerID, url = TestHost.SellerApiUrl, region = "us-east-1", marketplaceIds = TestHost.MarketplaceId, reportId = reportId, reportDocumentId = DocId };
        }

        private static List<JObject> CreatedReports()
        {
            // JArray keeps the file's order, which the tests compare with the order in which jobs
            // request their types.
            return JArray.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(TestHost.SellerApiData, "created_reports.json"))).Cast<JObject>().ToList();
        }

        [Fact]
        public void FBAStockStepOneRequestsTheConfiguredTypes()
        {
            var shop = Shop("FBAStockReportStepOne", "FBAStockReportStepTwo");
            TestHost.SeedTask(shop, "FBAStockReportStepOne", "");
            TestHost.RunJob<FBAStockReportPublisherJob>();
            // The publisher queues the seeded task; step one then requests four reports and queues
            // one step-two task per report.
            TestHost.RunJob<FBAStockReportStepOneProcesserJob>();
            var types = new[] { "GET_FBA_MYI_UNSUPPRESSED_INVENTORY_DATA", "GET_FBA_INVENTORY_PLANNING_DATA", "GET_FBA_ESTIMATED_FBA_FEES_TXT_DATA", "GET_EXCESS_INVENTORY_DATA" };
            Assert.Equal(types, CreatedReports().Select(r => (string)r["reportType"]));
            var tasks = TestHost.Drain("FBAStockReportStepTwo").Select(m => JsonConvert.DeserializeObject<GetReportViewData>(ParamsOf(m))).ToList();
            // Step-two tasks follow the request order, carry the report ids the seller API
            // returned, and all share a single Guid.
            Assert.Equal(types, tasks.Select(t => t.ReportType));
            Assert.Equal(CreatedReports().Select(r => (string)r["reportId"]), tasks.Select(t => t.reportId));
            Assert.Single(tasks.Select(t => t.Guid).Distinct());
        }

        [Fact]
        public void FBAStockStepTwoPassesADoneReportToStepFour()
        {
            var shop = Shop("FBAStockReportStepTwo", "FBAStockReportStepFour");
            Report("7001", "GET_FBA_MYI_UNSUPPRESSED_INVENTORY_DATA", "DONE");
            PublishTask(shop, "FBAStockReportStepTwo", new GetReportViewData { EndpointUrl = TestHost.SellerApiUrl, Region = "us-east-1", reportId = "7001", ReportType = "GET_FBA_MYI_UNSUPPRESSED_INVENTORY_DATA", Guid = "g1" });
            TestHost.RunJob<FBAStockReportStepTwoProcesserJob>();
            var next = JsonConvert.DeserializeObject<GetReportDocumentViewData>(ParamsOf(Assert.Single(TestHost.Drain("FBAStockReportStepFour"))));
            Assert.Equal(DocId, next.reportDocumentId);
            Assert.Equal("GET_FBA_MYI_UNSUPPRESSED_INVENTORY_DATA", next.ReportType);
            // CompleteDate is compared in UTC, so the local time zone of the machine does not
            // matter.
            Assert.Equal(new DateTime(2024, 5, 1, 0, 5, 0), next.CompleteDate.ToUniversalTime());
            // A done report is not sent back to step two.
            Assert.Empty(TestHost.Drain("FBAStockReportStepTwo"));
        }

        [Fact]
        public void ReportInProgressIsQueuedAgain()
        {
            var shop = Shop("FBAStockReportStepTwo", "FBAStockReportStepFour");
            Report("7002", "GET_EXCESS_INVENTORY_DATA", "IN_PROGRESS");
            var viewData = new GetReportViewData { EndpointUrl = TestHost.SellerApiUrl, Region = "us-east-1", reportId = "7002", ReportType = "GET_EXCESS_INVENTORY_DATA" };
            PublishTask(shop, "FBAStockReportStepTwo", viewData);
            TestHost.RunJob<FBAStockReportStepTwoProcesserJob>();
            // An unfinished report goes back to step two with parameters that serialize
            // identically to the original, and nothing reaches step four.
            Assert.Equal(JsonConvert.SerializeObject(viewData), ParamsOf(Assert.Single(TestHost.Drain("FBAStockReportStepTwo"))));
            Assert.Empty(TestHost.Drain("FBAStockReportStepFour"));
        }

        [Fact]
        public void FBAStockStepFourStoresEachReportType()
        {
            var shop = Shop("FBAStockReportStepFour");
            TestHost.Clear("FBAStocks", "FBAManageInventoryHealthReports", "FBAFeePreviewReports", "FBAManageExcessInventorys", "FBAReportRequestRecords", "AnomalySKURecords");
            TestHost.ClearErp("JXC_PlatformChannelSKU");
            // Another shop's planning row for the same product stays beside this shop's.
            TestHost.Save(new FBAManageInventoryHealthReport { ShopID = shop.ShopId + 1, ShopName = "Other", Sku = "123456-A", Fnsku = "X001", Asin = "B001", SnapshotDate = "2024-05-01", Available = 1, CreateDate = DateTime.Now, ServerName = "other" });
            // The stock document repeats 123456-A as 123456-a, with lower-case ids and quantity 9;
            // the test expects that row to add nothing.
            var documents = new Dictionary<string, string>
            {
                { "GET_FBA_MYI_UNSUPPRESSED_INVENTORY_DATA", "sku\tfnsku\tasin\tafn-fulfillable-quantity\n123456-A\tX001\tB001\t5\nAB1\tX002\tB002\t2\n123456-a\tx001\tb001\t9\n" },
                { "GET_FBA_INVENTORY_PLANNING_DATA", "snapshot-date\tsku\tfnsku\tasin\tavailable\n2024-05-01\t123456-A\tX001\tB001\t5\n" },
                { "GET_FBA_ESTIMATED_FBA_FEES_TXT_DATA", "sku\tfnsku\tasin\tcurrency\n123456-A\tX001\tB001\tUSD\n" },
                { "GET_EXCESS_INVENTORY_DATA", "Date\tMSKU\tFNSKU\tAsin\n2024-05-01\t123456-A\tX001\tB001\n" },
            };
            // One write, publish and run per type, because every task points at the same DocId
            // file.
            foreach (var document in documents)
            {
                TestHost.WriteSellerApi("documents/" + DocId + ".txt", document.Value);
                PublishTask(shop, "FBAStockReportStepFour", Document(document.Key));
                TestHost.RunJob<FBAStockReportStepFourProcesserJob>();
            }
            var stock = TestHost.Rows<FBAManageInventory>().OrderBy(x => x.Sku).ToList();
            // Two stock rows remain: the case-only duplicate of 123456-A neither adds a row nor
            // replaces its quantity of 5.
            Assert.Equal(new[] { "123456-A", "AB1" }, stock.Select(x => x.Sku));
            Assert.Equal(5, stock[0].AfnFulfillableQuantity);
            // TruncateSku keeps the part before the hyphen: 123456-A gives 123456.
            Assert.Equal("123456", stock[0].TruncateSku);
            Assert.All(stock, x => Assert.Equal(shop.ShopId, x.ShopID));
            // Ordered by ShopID, this shop's planning row (5) comes before the other shop's row
            // (ShopId + 1, value 1), which stays in place.
            Assert.Equal(new int?[] { 5, 1 }, TestHost.Rows<FBAManageInventoryHealthReport>().OrderBy(x => x.ShopID).Select(x => x.Available));
            Assert.Equal("USD", Assert.Single(TestHost.Rows<FBAFeePreviewReport>()).Currency);
            Assert.Equal("X001", Assert.Single(TestHost.Rows<FBAManageExcessInventory>()).FNSKU);
            // One request record is kept per processed report type.
            Assert.Equal(documents.Keys.OrderBy(x => x), TestHost.Rows<FBAReportRequestRecord>().Select(x => x.FBAReportType).OrderBy(x => x));
            using (var erp = new ErpDatabaseContext())
            {
                var channelSku = Assert.Single(erp.PlatformChannelSkus.ToList());
                // Only AB1 reaches the ERP channel SKU table, with platform Amazon, the shop name
                // as account and its ASIN as ObjectKey.
                Assert.Equal(("AB1", "Amazon", shop.ShopName, "B002"), (channelSku.MSKU, channelSku.Platform, channelSku.AccountNo, channelSku.ObjectKey));
            }
            // Each step-four task is consumed and none is queued again.
            Assert.Empty(TestHost.Drain("FBAStockReportStepFour"));
        }

        [Fact]
        public void ReportStepOneRequestsTheThreeReports()
        {
            var shop = Shop("ReportStepOne", "ReportStepTwo");
            TestHost.SeedTask(shop, "ReportStepOne", "");
            TestHost.RunJob<ReportPublisherJob>();
            // Step one requests three reports; the third, the ledger summary, is limited to the
            // previous calendar month.
            TestHost.RunJob<ReportStepOneProcesserJob>();
            var created = CreatedReports();
            Assert.Equal(new[] { "GET_MERCHANT_LISTINGS_ALL_DATA", "GET_FBA_ESTIMATED_FBA_FEES_TXT_DATA", "GET_LEDGER_SUMMARY_VIEW_DATA" }, created.Select(r => (string)r["reportType"]));
            // On any day of March this is the first of February, and the expected end, one month
            // later less a day, is the last of February; a January run reaches back into December
            // of the year before.
            var firstOfLastMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
            Assert.Equal(firstOfLastMonth.ToString("yyyy-MM-dd"), (string)created[2]["dataStartTime"]);
            Assert.Equal(firstOfLastMonth.AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd"), (string)created[2]["dataEndTime"]);
            var tasks = TestHost.Drain("ReportStepTwo").Select(m => JsonConvert.DeserializeObject<GetReportViewData>(ParamsOf(m))).ToList();
            Assert.Equal(created.Select(r => (string)r["reportId"]), tasks.Select(t => t.reportId));
        }

        [Fact]
        public void ReportStepTwoPassesADoneReportToStepFour()
        {
            var shop = Shop("ReportStepTwo", "ReportStepFour");
            Report("7003", "GET_LEDGER_SUMMARY_VIEW_DATA", "DONE");
            PublishTask(shop, "ReportStepTwo", new GetReportViewData { EndpointUrl = TestHost.SellerApiUrl, Region = "us-east-1", reportId = "7003", ReportType = "GET_LEDGER_SUMMARY_VIEW_DATA", Guid = "g2" });
            TestHost.RunJob<ReportStepTwoProcesserJob>();
            var next = JsonConvert.DeserializeObject<GetReportDocumentViewData>(ParamsOf(Assert.Single(TestHost.Drain("ReportStepFour"))));
            // The Guid from step two reaches step four unchanged.
            Assert.Equal((DocId, "GET_LEDGER_SUMMARY_VIEW_DATA", "g2"), (next.reportDocumentId, next.ReportType, next.Guid));
        }

        [Fact]
        public void ReportStepFourStoresListingsFeesAndLedger()
        {
            var shop = Shop("ReportStepFour");
            TestHost.Clear("AllListingsReposts", "FBAFeePreviewReports", "InventoryLedgerReports");
            // The ledger of an earlier month stays beside the new one.
            TestHost.Save(new InventoryLedgerReport { ShopID = shop.ShopId, ShopName = shop.ShopName, MSKU = "123456-A", FNSKU = "X001", ASIN = "B001", Date = "03/2024", CreateDate = DateTime.Now, ServerName = "old" });
            // The listings document repeats the SKU in lower case at price 1.00; only the 9.99 row
            // may be stored.
            var documents = new Dictionary<string, string>
            {
                { "GET_MERCHANT_LISTINGS_ALL_DATA", "item-name\tseller-sku\tprice\tasin1\nWidget\t123456-A\t9.99\tB001\nWidget\t123456-a\t1.00\tB001\n" },
                { "GET_FBA_ESTIMATED_FBA_FEES_TXT_DATA", "sku\tfnsku\tasin\tcurrency\n123456-A\tX001\tB001\tUSD\n" },
                { "GET_LEDGER_SUMMARY_VIEW_DATA", "Date\tFNSKU\tASIN\tMSKU\tTitle\tDisposition\tStarting Warehouse Balance\tEnding Warehouse Balance\tLocation\n04/2024\tX001\tB001\t123456-A\tWidget\tSELLABLE\t10\t7\tUS\n" },
            };
            foreach (var document in documents)
            {
                TestHost.WriteSellerApi("documents/" + DocId + ".txt", document.Value);
                PublishTask(shop, "ReportStepFour", Document(document.Key));
                TestHost.RunJob<ReportStepFourProcesserJob>();
            }
            var listing = Assert.Single(TestHost.Rows<AllListingsRepost>());
            Assert.Equal(("123456-A", "9.99", shop.ShopId), (listing.SellerSku, listing.Price, listing.ShopID));
            Assert.Equal("USD", Assert.Single(TestHost.Rows<FBAFeePreviewReport>()).Currency);
            Assert.Equal(new[] { "03/2024", "04/2024" }, TestHost.Rows<InventoryLedgerReport>().Select(x => x.Date).OrderBy(x => x));
            var ledger = TestHost.Rows<InventoryLedgerReport>().Single(x => x.Date == "04/2024");
            // Headers with spaces map to the warehouse balance and location fields, which keep
            // their text values.
            Assert.Equal(("10", "7", "US"), (ledger.StartingWarehouseBalance, ledger.EndingWarehouseBalance, ledger.Location));
        }

        [Fact]
        public void ListingV2RequestsAShopsListingReport()
        {
            var shop = Shop("ListingReportV2", "ListingReportStatusV2");
            // The V2 publisher runs without a seeded task. SendListingReportItemMQJob then takes
            // what it queued on ListingReportV2, requests one listings report and leaves a status
            // item with the new report id.
            TestHost.RunJob<ListingReportV2PublisherJob>();
            TestHost.RunJob<SendListingReportItemMQJob>();
            var created = Assert.Single(CreatedReports());
            Assert.Equal("GET_MERCHANT_LISTINGS_ALL_DATA", (string)created["reportType"]);
            var item = JsonConvert.DeserializeObject<SettlementReportItem>(Assert.Single(TestHost.Drain("ListingReportStatusV2")));
            Assert.Equal(((string)created["reportId"], shop.ShopId, TestHost.SellerApiUrl), (item.reportId, item.shopId, item.url));
            Assert.Empty(TestHost.Drain("ListingReportV2"));
        }

        [Fact]
        public void ListingV2StatusPassesADoneReportOn()
        {
            var shop = Shop("ListingReportStatusV2", "ListingReportInfoV2");
            Report("7004", "GET_MERCHANT_LISTINGS_ALL_DATA", "DONE");
            // Publishes the bare item, not an MQTaskInfo.
            TestHost.Publish("ListingReportStatusV2", Item(shop, "7004"));
            // The job class is internal: run it through its type.
            var job = typeof(SendListingReportItemMQJob).Assembly.GetType("Selmevan.Amazon.Runer.Processer.JobDetail.GetListingReportStatusJob");
            TestHost.RunJob(job);
            var item = JsonConvert.DeserializeObject<SettlementReportItem>(Assert.Single(TestHost.Drain("ListingReportInfoV2")));
            // The done report's document id is added to the item passed on, and the status queue
            // ends empty.
            Assert.Equal(("7004", DocId), (item.reportId, item.reportDocumentId));
            Assert.Empty(TestHost.Drain("ListingReportStatusV2"));
        }

        [Fact]
        public void ListingV2DocumentReplacesTheShopsListings()
        {
            var shop = Shop("ListingReportInfoV2");
            TestHost.Clear("ListingReport");
            // A stale row of the shop that must be gone once the document is parsed.
            TestHost.Save(new ListingReport { ShopID = shop.ShopId, SellerSku = "OLD", CreateDate = DateTime.Now });
            TestHost.WriteSellerApi("documents/" + DocId + ".txt", "item-name\tlisting-id\tseller-sku\tprice\tquantity\topen-date\tasin1\tstatus\nWidget\tL1\t123456-A\t9.99\t3\t2016-04-25 01:12:15 PDT\tB001\tActive\n");
            TestHost.Publish("ListingReportInfoV2", Item(shop, "7005"));
            TestHost.RunJob<ParseListingReportInfoFromDocJob>();
            var row = Assert.Single(TestHost.Rows<ListingReport>());
            Assert.Equal(("123456-A", "L1", "Active", shop.ShopId, shop.ShopName), (row.SellerSku, row.ListingId, row.Status, row.ShopID, row.ShopName));
            // The PDT suffix is dropped: open-date keeps its wall-clock time with no zone
            // conversion.
            Assert.Equal(new DateTime(2016, 4, 25, 1, 12, 15), row.OpenDate);
            Assert.Empty(TestHost.Drain("ListingReportInfoV2"));
        }
    }
}
