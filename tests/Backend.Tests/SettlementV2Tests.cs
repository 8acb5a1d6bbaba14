/*
 * Runs the V2 settlement jobs end to end against the local seller API, RabbitMQ, Redis and the
 * database. Each test seeds a shop, writes the API's data files, purges the queues it reads, runs
 * one job through TestHost.RunJob, and then drains queues or reads rows to check the result. Tests
 * that need the API call RefreshShopToken first, and the no-token test shows that a shop without a
 * cached token is dropped. The last test runs a console publisher through its entry point instead
 * of Quartz.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AppsettingsHelper;
using Newtonsoft.Json;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Runer.Processer.JobDetail;
using Selmevan.Amazon.Runer.Publishers.JobDetails;
using Xunit;

namespace Backend.Tests
{
    /// <summary>Token refresh, the V2 settlement flow and the console publisher, on the seller-API stand-in.</summary>
    public class SettlementV2Tests
    {
        /// <summary>
        /// Redis key of the shop's cached access token, built from the same name and seller ID that
        /// SeedShop uses, so with the default shop it reads amazon_TestShop_A1TESTSHOP.
        /// </summary>
        private static string TokenKey => "amazon_" + TestHost.ShopName + "_" + TestHost.SellerId;

        [Fact]
        public void AmazonConfigRefreshJobCachesANewTokenForExpiringShops()
        {
            var shop = TestHost.SeedShop();
            // With the key deleted first, any token found afterwards can only come from this job
            // run.
            new RedisHelper(4).GetDB().KeyDelete(TokenKey);
            TestHost.RunJob<AmazonConfigRefreshJob>();
            // The cached value is the JSON of an AmazonAccessTokenItem, and only a non-empty token
            // is required.
            var cached = JsonConvert.DeserializeObject<AmazonAccessTokenItem>(new RedisHelper(4).Get(TokenKey));
            Assert.False(string.IsNullOrEmpty(cached.AccessToken));
            // SeedShop sets the expiry one minute in the past, and the job must move it to about
            // an hour ahead. The two-minute range allows for the time the run takes.
            var expiry = TestHost.Rows<AmazonShop>().Single(x => x.ShopId == shop.ShopId).AccessTokenExpiresData.Value;
            Assert.InRange(expiry, DateTime.Now.AddMinutes(59), DateTime.Now.AddMinutes(61));
        }

        /// <summary>
        /// Both publisher jobs are expected to queue one SettlementReportItem for the single seeded
        /// shop, carrying its ID, marketplace and endpoint URL.
        /// </summary>
        [Theory]
        [InlineData(typeof(SettlementReportV2PublisherJob), "SettlementReportV2")]
        [InlineData(typeof(ListingReportV2PublisherJob), "ListingReportV2")]
        public void V2PublisherJobsQueueOneMessagePerShop(Type job, string queue)
        {
            var shop = TestHost.SeedShop();
            TestHost.Purge(queue);
            TestHost.RunJob(job);
            var item = JsonConvert.DeserializeObject<SettlementReportItem>(TestHost.Drain(queue).Single());
            Assert.Equal(shop.ShopId, item.shopId);
            Assert.Equal(TestHost.MarketplaceId, item.marketplaceIds);
            Assert.Equal(TestHost.SellerApiUrl, item.url);
        }

        [Fact]
        public void SendSettlementReportItemMQJobQueuesTheNewestReport()
        {
            var shop = TestHost.SeedShop();
            TestHost.RefreshShopToken();
            // Two DONE reports, 20 and 5 days old. The job must pick the later one, 7002, together
            // with its document.
            TestHost.WriteSellerApi("reports.json", new[]
            {
                Report("7001", DateTime.UtcNow.AddDays(-20), "DOC-7001"),
                Report("7002", DateTime.UtcNow.AddDays(-5), "DOC-7002"),
            });
            TestHost.Purge("SettlementReportV2");
            TestHost.Purge("SettlementReportInfoV2");
            // Puts the shop message on SettlementReportV2 directly, in place of running the
            // publisher job.
            new Selmevan.Amazon.Service.RespApi.AmazonReportApiService().PulishAmazonShop("SettlementReportV2");
            TestHost.RunJob<SendSettlementReportItemMQJob>();
            var item = JsonConvert.DeserializeObject<SettlementReportItem>(TestHost.Drain("SettlementReportInfoV2").Single());
            Assert.Equal("7002", item.reportId);
            Assert.Equal("DOC-7002", item.reportDocumentId);
            // The consumed shop message must not be requeued once the report item has been passed
            // on.
            Assert.Empty(TestHost.Drain("SettlementReportV2"));
        }

        [Fact]
        public void SendSettlementReportItemMQJobDropsAShopWithoutCachedToken()
        {
            TestHost.SeedShop();
            // No token is cached and RefreshShopToken is not called, so the job has no token for
            // the shop.
            new RedisHelper(4).GetDB().KeyDelete(TokenKey);
            TestHost.Purge("SettlementReportV2");
            TestHost.Purge("SettlementReportInfoV2");
            new Selmevan.Amazon.Service.RespApi.AmazonReportApiService().PulishAmazonShop("SettlementReportV2");
            TestHost.RunJob<SendSettlementReportItemMQJob>();
            Assert.Empty(TestHost.Drain("SettlementReportV2"));
            Assert.Empty(TestHost.Drain("SettlementReportInfoV2"));
        }

        [Fact]
        public void ParseSettlementReportInfoFromDocJobStoresTheDocument()
        {
            var shop = TestHost.SeedShop();
            TestHost.RefreshShopToken();
            TestHost.Clear("SettlementReport", "SettlementReportInfo");
            TestHost.WriteSellerApi("reports.json", new[] { Report("7101", DateTime.UtcNow.AddDays(-1), "DOC-7101") });
            // The flat file is tab-separated. The first data row holds the settlement totals, and
            // the next two are transaction lines. Amounts such as USD19.99 and USD-3.00 must be
            // read as 19.99 and -3.00, while -9.50 has no prefix.
            TestHost.WriteSellerApi("documents/DOC-7101.txt", string.Join("\n",
                "settlement-id\tsettlement-start-date\tsettlement-end-date\tdeposit-date\ttotal-amount\tcurrency\ttransaction-type\torder-id\tsku\tquantity-purchased\tprice-type\tprice-amount\titem-related-fee-type\titem-related-fee-amount",
                "S-1\t2026-11-01T00:00:00+00:00\t2026-11-15T00:00:00+00:00\t2026-11-17T00:00:00+00:00\t120.50\tUSD\t\t\t\t\t\t\t\t",
                "S-1\t\t\t\t\t\tOrder\t111-1\t123456-A\t2\tPrincipal\tUSD19.99\tCommission\tUSD-3.00",
                "S-1\t\t\t\t\t\tRefund\t111-2\t123456-B\t1\tPrincipal\t-9.50\t\t"));
            TestHost.Purge("SettlementReportInfoV2");
            // Publishing the item directly skips the report lookup, so the job only fetches and
            // parses the named document.
            TestHost.Publish("SettlementReportInfoV2", new SettlementReportItem { shopId = shop.ShopId, reportId = "7101", reportDocumentId = "DOC-7101", region = "us-east-1", url = TestHost.SellerApiUrl, shopName = TestHost.ShopName, sellerID = TestHost.SellerId, marketplaceIds = TestHost.MarketplaceId });
            TestHost.RunJob<ParseSettlementReportInfoFromDocJob>();
            var report = TestHost.Rows<SettlementReport>().Single();
            Assert.Equal(("S-1", "7101", 120.50m, shop.ShopId), (report.SettlementId, report.ReportId, report.TotalAmount.Value, report.ShopID));
            // The totals row yields no line, only the two transaction rows do. Ordering by order
            // ID fixes the positions for the checks below.
            var lines = TestHost.Rows<SettlementReportInfo>().OrderBy(x => x.OrderId).ToList();
            Assert.Equal(new[] { "111-1", "111-2" }, lines.Select(x => x.OrderId));
            Assert.Equal(new decimal?[] { 19.99m, -9.50m }, lines.Select(x => x.PriceAmount));
            Assert.Equal(-3.00m, lines[0].ItemRelatedFeeAmount);
        }

        [Fact]
        public void ParseSettlementReportInfoFromDocJobKeepsTheStoredReportForADocumentItCannotRead()
        {
            var shop = TestHost.SeedShop();
            TestHost.RefreshShopToken();
            TestHost.Clear("SettlementReport", "SettlementReportInfo");
            // A report already stored for 7102 that must survive a failed parse.
            TestHost.Save(new SettlementReport { ReportId = "7102", SettlementId = "S-2", ShopID = shop.ShopId, CreateDate = DateTime.Now, ServerName = "old" });
            // The total-amount value is not a number, so this document cannot be parsed.
            TestHost.WriteSellerApi("documents/DOC-7102.txt", "settlement-id\ttotal-amount\tcurrency\nS-2\tabout 120\tUSD\n");
            TestHost.Purge("SettlementReportInfoV2");
            TestHost.Publish("SettlementReportInfoV2", new SettlementReportItem { shopId = shop.ShopId, reportId = "7102", reportDocumentId = "DOC-7102", region = "us-east-1", url = TestHost.SellerApiUrl, shopName = TestHost.ShopName, sellerID = TestHost.SellerId, marketplaceIds = TestHost.MarketplaceId });
            TestHost.RunJob<ParseSettlementReportInfoFromDocJob>();
            Assert.Equal("S-2", TestHost.Rows<SettlementReport>().Single().SettlementId);
            // The unread item is expected back on the queue, matched by its document ID.
            Assert.Equal("DOC-7102", JsonConvert.DeserializeObject<SettlementReportItem>(TestHost.Drain("SettlementReportInfoV2").Single()).reportDocumentId);
        }

        [Fact]
        public void AmazonTaskPublisherPublishesStockReportAndOrderTasksOnce()
        {
            var shop = TestHost.SeedShop();
            var stock = TestHost.SeedTask(shop, "FBAStockReportStepOne", "");
            var orders = TestHost.SeedTask(shop, "orderlist", "{\"StarTime\":\"2026-01-01 00:00:00\",\"EndTime\":\"2026-01-02 00:00:00\"}");
            TestHost.Purge("FBAStockReportStepOne");
            TestHost.Purge("orderlist");
            // Invokes the console publisher's Main in-process with no arguments. It must return on
            // its own before the asserts can run.
            Assembly.Load("AmazonTaskPublisher").EntryPoint.Invoke(null, new object[] { new string[0] });
            Assert.Equal(stock.TaskInfoId, JsonConvert.DeserializeObject<MQTaskInfo>(TestHost.Drain("FBAStockReportStepOne").Single()).Task.TaskInfoId);
            Assert.Equal(orders.TaskInfoId, JsonConvert.DeserializeObject<MQTaskInfo>(TestHost.Drain("orderlist").Single()).Task.TaskInfoId);
        }

        /// <summary>
        /// Builds one entry of the reports.json the local seller API serves. Times get a literal Z
        /// suffix, which is why callers pass UTC times.
        /// </summary>
        private static object Report(string id, DateTime created, string documentId)
        {
            return new Dictionary<string, object>
            {
                { "sellerId", TestHost.SellerId }, { "reportId", id }, { "reportType", "GET_V2_SETTLEMENT_REPORT_DATA_FLAT_FILE" },
                { "processingStatus", "DONE" }, { "marketplaceIds", new[] { TestHost.MarketplaceId } },
                { "createdTime", created.ToString("yyyy-MM-ddTHH:mm:ssZ") }, { "processingEndTime", created.ToString("yyyy-MM-ddTHH:mm:ssZ") }, { "reportDocumentId", documentId }
            };
        }
    }
}
