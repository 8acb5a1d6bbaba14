/*
 * Tests the FBA stock jobs, the issued-list jobs and the SKU mapping notice against the local
 * database, the ERP database, Redis and the queues. Shops seeds an enabled and a disabled shop and
 * empties every table these tests read, so each test starts from the same state. Erp writes rows
 * straight into the ERP context. Stock, Health, Integration, Channel and User build rows with
 * fixed filler values. The assertions trace how a SKU such as 123456-A reduces to the base code
 * before its dash, and how other SKUs map through ERP channel SKUs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppsettingsHelper;
using DingTalk.Api;
using Newtonsoft.Json;
using Selmevan.Amazon.Database.ERP;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.ERP;
using Selmevan.Amazon.Entity.Report.FBA;
using Selmevan.Amazon.Entity.ViewData;
using Selmevan.Amazon.Runer.Processer.JobDetail;
using Selmevan.Amazon.Services.Processer;
using Xunit;

namespace Backend.Tests
{
    /// <summary>FBA integration stock, the FBA issued list and the SKU mapping notice.</summary>
    public class FBAIntegrationTests
    {
        /// <summary>
        /// Name of the disabled second shop; Stock gives its rows ShopID 2.
        /// </summary>
        private static readonly string Closed = TestHost.ShopName + "Closed";

        /// <summary>The enabled test shop, a disabled one, the stock tables and the ERP channel SKUs emptied.</summary>
        private static AmazonShop Shops()
        {
            var shop = TestHost.SeedShop();
            // Shares the enabled shop's endpoint but has IsEnable false, so jobs that skip or
            // purge disabled shops have rows to act on.
            TestHost.Save(new AmazonShop { ShopName = Closed, DisplayName = Closed, SellerID = "A1CLOSED", EndpointId = shop.EndpointId, IsEnable = false, CreateUser = "test", CreateDate = DateTime.Now, RefreshToken = "none" });
            TestHost.Clear("FBAStocks", "FBAManageInventoryHealthReports", "FBAIntegrationStocks", "FBAReportRequestRecords", "FBAIssuedList", "AnomalySKURecords");
            // Channel SKUs, users and shop-to-user mappings live in the ERP database and are
            // cleared there separately.
            TestHost.ClearErp("JXC_PlatformChannelSKU", "ErpUsers", "ShopAccountUserMappings");
            return shop;
        }

        private static void Erp(params object[] rows)
        {
            // Uses a fresh context per call, disposed at the end, so the rows are saved before the
            // job under test reads them.
            using (var erp = new ErpDatabaseContext())
            {
                erp.AddRange(rows);
                erp.SaveChanges();
            }
        }

        private static PlatformChannelSKU Channel(string msku, string sku)
        {
            return new PlatformChannelSKU { MSKU = msku, Platform = "Amazon", AccountNo = TestHost.ShopName, SKU = sku, CreateUser = "test" };
        }

        private static ErpUser User(string loginName, string dingId, string workNumber = "")
        {
            return new ErpUser { LoginName = loginName, WorkNumber = workNumber, Password = "x", CreateDate = DateTime.Now, DingDingID = dingId };
        }

        private static FBAManageInventory Stock(string shopName, string sku, int fulfillable, int inbound = 0)
        {
            // Reserved quantity is fixed at 2. In CreateFBAIntegrationStockReplacesTheShopsRows,
            // 10 fulfillable for 123456-A therefore shows as 12 warehouse stock.
            return new FBAManageInventory { ShopID = shopName == Closed ? 2 : 1, ShopName = shopName, Sku = sku, Fnsku = "X" + sku, Asin = "B" + sku, CreateDate = DateTime.Now, ServerName = "local", AfnFulfillableQuantity = fulfillable, AfnReservedQuantity = 2, AfnInboundShippedQuantity = inbound };
        }

        private static FBAManageInventoryHealthReport Health(string shopName, string sku, int available, DateTime created)
        {
            // Health rows always get ShopID 1, even for the disabled shop; the tests tell shops
            // apart by ShopName.
            return new FBAManageInventoryHealthReport { ShopID = 1, ShopName = shopName, SnapshotDate = "2024-05-01", Sku = sku, Fnsku = "X" + sku, Asin = "B" + sku, CreateDate = created, ServerName = "local", Available = available };
        }

        private static FBAIntegrationStock Integration(string shopName, string sku, int warehouse, int transit)
        {
            return new FBAIntegrationStock { ShopName = shopName, Sku = sku, WarehouseStock = warehouse, TransitStock = transit };
        }

        [Fact]
        public void CreateFBAIntegrationStockReplacesTheShopsRows()
        {
            Shops();
            var shop = TestHost.ShopName;
            // Stores one request record per report type. The last assertion of the test expects
            // the job to set Status on every record.
            foreach (var type in new[] { ReportType.FBAManageInventory, ReportType.FBAManageInventoryHealthReport })
                TestHost.Save(new FBAReportRequestRecord { ShopName = shop, FBAReportType = type, Guid = "g1", SubmitDate = DateTime.Now, CompleteDate = DateTime.Now });
            // These rows are already in the integration table. OLD1 is in no report and must
            // disappear. 123456-A holds 99s that must be overwritten.
            TestHost.Save(Integration(shop, "123456-A", 99, 99), Integration(shop, "OLD1", 1, 1));
            // 123456-A appears in both reports, AB1 only in the inventory report and XY9 only in
            // the health report.
            TestHost.Save(Stock(shop, "123456-A", 10, 3), Stock(shop, "AB1", 1), Health(shop, "123456-A", 50, DateTime.Now), Health(shop, "XY9", 4, DateTime.Now));
            Erp(Channel("AB1", "654321"));
            TestHost.RunJob<CreateFBAIntegrationStockJob>();

            var rows = TestHost.Rows<FBAIntegrationStock>().OrderBy(x => x.Sku).ToList();
            Assert.Equal(new[] { "123456-A", "AB1", "XY9" }, rows.Select(x => x.Sku));
            // For 123456-A, 10 fulfillable plus 2 reserved gives 12 in the warehouse and 3 inbound
            // shipped is transit. The part before the dash, 123456, is its base code.
            Assert.Equal((true, 12, 3, "123456"), (rows[0].IsOnSale, rows[0].WarehouseStock, rows[0].TransitStock, rows[0].TruncateSku));
            // AB1 has no numeric base, so its code comes from the ERP channel row, 654321.
            Assert.Equal("654321", rows[1].TruncateSku);
            // XY9 exists only in the health report: warehouse stock is its Available of 4, it is
            // not on sale and it has no base code.
            Assert.Equal((false, 4, (string)null), (rows[2].IsOnSale, rows[2].WarehouseStock, rows[2].TruncateSku));
            Assert.All(TestHost.Rows<FBAReportRequestRecord>(), x => Assert.True(x.Status));
        }

        [Fact]
        public void DeleteInvalidFBAStockRemovesDisabledShopsAndOldHealthRows()
        {
            Shops();
            var shop = TestHost.ShopName;
            // Stock and integration rows of the disabled shop must be removed, while the enabled
            // shop's rows stay.
            TestHost.Save(Stock(shop, "123456-A", 1), Stock(Closed, "123456-A", 1), Integration(shop, "123456-A", 1, 0), Integration(Closed, "123456-A", 1, 0));
            // Of the health rows, the disabled shop's goes. The enabled shop's 123456-B, eight
            // days old, is also expected to go, leaving only the fresh 123456-A.
            TestHost.Save(Health(shop, "123456-A", 1, DateTime.Now), Health(shop, "123456-B", 1, DateTime.Today.AddDays(-8)), Health(Closed, "123456-C", 1, DateTime.Now));
            TestHost.RunJob<DeleteInvalidFBAStockJob>();

            Assert.Equal(shop, Assert.Single(TestHost.Rows<FBAManageInventory>()).ShopName);
            Assert.Equal(shop, Assert.Single(TestHost.Rows<FBAIntegrationStock>()).ShopName);
            Assert.Equal("123456-A", Assert.Single(TestHost.Rows<FBAManageInventoryHealthReport>()).Sku);
        }

        [Fact]
        public void SendFBAStockAddsBaseCodesAndBundleItems()
        {
            Shops();
            TestHost.Purge(QueueNameConfig.FBASTOCK, "stock");
            TestHost.Purge(QueueNameConfig.FBASHIPPINGSTOCK, "stock");
            var shop = TestHost.ShopName;
            // 123456-A and 123456-B share base 123456 and BUNDLE1 maps to ERP SKU 777001. The
            // disabled shop's row carries 100s that must not reach the totals.
            TestHost.Save(Integration(shop, "123456-A", 5, 1), Integration(shop, "123456-B", 3, 0), Integration(shop, "BUNDLE1", 2, 1), Integration(Closed, "123456-C", 100, 100));
            Erp(Channel("BUNDLE1", "777001"));
            var redis = new RedisHelper(1);
            // Redis database 1 holds the bundle's parts keyed by its ERP SKU: two of 123456 per
            // bundle.
            redis.Set("777001", JsonConvert.SerializeObject(new[] { new SkuRelationDetail { warehouse_id = 0, Pcr_product_sku = "123456", Pcr_quantity = 2 } }));
            try
            {
                TestHost.RunJob<SendFBAStockMQProcesserJob>();
            }
            finally
            {
                // Deleted in finally so a failing job does not leave the key behind for later
                // runs.
                redis.Delete("777001");
            }

            var stock = JsonConvert.DeserializeObject<List<FBAStockViewData>>(Assert.Single(TestHost.Drain(QueueNameConfig.FBASTOCK, "stock")));
            var shipping = JsonConvert.DeserializeObject<List<FBAStockViewData>>(Assert.Single(TestHost.Drain(QueueNameConfig.FBASHIPPINGSTOCK, "stock")));
            // Warehouse total: 5 + 3 from the plain SKUs plus 2 bundles × 2 parts = 12. The
            // disabled shop's 100 is left out.
            Assert.Equal(("123456", 12), (Assert.Single(stock).Sku, stock[0].StockNum));
            // Transit total: 1 from 123456-A plus 1 bundle × 2 parts = 3.
            Assert.Equal(("123456", 3), (Assert.Single(shipping).Sku, shipping[0].StockNum));
        }

        [Fact]
        public void SendFBAIssuedListSendsTheBaseCodes()
        {
            Shops();
            TestHost.Purge(QueueNameConfig.FBAIssuedList);
            var shop = TestHost.ShopName;
            // NOMAP has neither a numeric prefix nor a channel row, so it is expected to be left
            // out. AB1 is sent through its mapping even with zero warehouse stock.
            TestHost.Save(Integration(shop, "123456-A", 5, 0), Integration(shop, "AB1", 0, 2), Integration(shop, "NOMAP", 1, 1));
            Erp(Channel("AB1", "654321"));
            TestHost.RunJob<SendFBAIssuedListMQJob>();

            var skus = JsonConvert.DeserializeObject<List<string>>(Assert.Single(TestHost.Drain(QueueNameConfig.FBAIssuedList)));
            // One message holding the base codes, 123456 from 123456-A and 654321 from AB1's
            // channel row.
            Assert.Equal(new[] { "123456", "654321" }, skus);
        }

        [Fact]
        public void FBAIssuedListProcesserStoresNewSkusForUser0001()
        {
            Shops();
            TestHost.Purge(QueueNameConfig.FBAIssuedList);
            // 111111 is already stored under another user, so the job must not add it again or
            // change its creator.
            TestHost.Save(new FBAIssuedList { Sku = "111111", CreateUser = "old", CreateTime = DateTime.Now });
            // Two ERP users; the new row is expected to carry the login name of the one with work
            // number 0001.
            Erp(User("admin", "ding-admin", "0001"), User("other", "ding-other", "0002"));
            // An empty message before the list is consumed, not fetched again on every run.
            TestHost.Publish(QueueNameConfig.FBAIssuedList, "");
            // 222222 appears twice in the message but must be stored once.
            TestHost.Publish(QueueNameConfig.FBAIssuedList, new[] { "111111", "222222", "222222" });
            TestHost.RunJob<FBAIssuedListProcesserJob>();
            // Without this second run the list would stay queued and the Drain below would not be
            // empty.
            TestHost.RunJob<FBAIssuedListProcesserJob>();

            var rows = TestHost.Rows<FBAIssuedList>().OrderBy(x => x.Sku).ToList();
            Assert.Equal(new[] { ("111111", "old"), ("222222", "admin") }, rows.Select(x => (x.Sku, x.CreateUser)));
            Assert.Empty(TestHost.Drain(QueueNameConfig.FBAIssuedList));
        }

        [Fact]
        public void NoticeMappingSendsUnmaintainedSkusOwnersAndEmptiesTheRecords()
        {
            Shops();
            var shop = TestHost.ShopName;
            // AB1 waits with no channel row, CD2 with a row awaiting its SKU (as FBA step four leaves
            // it); EF3 has since been mapped, so its owner is not told.
            TestHost.Save(new AnomalySKURecord { SKU = "AB1", ShopName = shop, LoginName = "alice" }, new AnomalySKURecord { SKU = "CD2", ShopName = shop, LoginName = "bob" }, new AnomalySKURecord { SKU = "EF3", ShopName = shop, LoginName = "carol" });
            // CD2's channel row has a null SKU, so it still counts as unmapped. EF3 is mapped to
            // 123456.
            Erp(Channel("CD2", null), Channel("EF3", "123456"), User("alice", "ding-a"), User("bob", "ding-b"), User("carol", "ding-c"));
            // SentMessages accumulates across tests, so only messages added after this count are
            // examined.
            var sent = DefaultDingTalkClient.SentMessages.Count;
            TestHost.RunJob<NoticeMappingProcesserJob>();

            var message = Assert.Single(DefaultDingTalkClient.SentMessages.Skip(sent));
            // One message addresses both remaining owners, their DingTalk IDs joined by commas;
            // sorting removes any dependence on order.
            Assert.Equal(new[] { "ding-a", "ding-b" }, message.UseridList.Split(',').OrderBy(x => x));
            Assert.Contains("MSKU", message.Msg_.Text.Content);
            // Every record is removed, including EF3's, which produced no notice.
            Assert.Empty(TestHost.Rows<AnomalySKURecord>());
        }

        [Fact]
        public void AnomalySkuRecordKeepsSkusWhoseChannelRowHasNoSku()
        {
            Shops();
            // Mapping alice to the shop's account lets the service fill LoginName for records it
            // keeps.
            Erp(Channel("AB1", null), Channel("EF3", "123456"), new ShopAccountUserMapping { AccountNo = TestHost.ShopName, Platform = "Amazon", LoginName = "alice", CreateUser = "test", CreateDate = DateTime.Now });
            // Calls the service directly rather than through a job. EF3 is dropped because its
            // channel row has a SKU, and AB1 is kept because its row's SKU is null.
            new AnomalySKURecordService().Add(new List<AnomalySKURecord> { new AnomalySKURecord { SKU = "AB1", ShopName = TestHost.ShopName }, new AnomalySKURecord { SKU = "EF3", ShopName = TestHost.ShopName } });

            var record = Assert.Single(TestHost.Rows<AnomalySKURecord>());
            Assert.Equal(("AB1", "alice"), (record.SKU, record.LoginName));
        }
    }
}
