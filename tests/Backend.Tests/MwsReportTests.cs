using System;
using System.IO;
using System.Linq;
using AppsettingsHelper;
using Newtonsoft.Json;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Runer.Processer;
using Selmevan.Amazon.Runer.Processer.JobDetail;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The MWS report jobs: listing report steps one to four and the settlement report list and
    /// download, each taking one task off its queue and answered by the MWS report client stand-in.
    /// </summary>
    public class MwsReportTests
    {
        private const string ListingType = "GET_MERCHANT_LISTINGS_ALL_DATA";
        private const string SettlementType = "GET_V2_SETTLEMENT_REPORT_DATA_FLAT_FILE";

        /// <summary>The test shop with a live token, and only the given reports in the report data.</summary>
        private static AmazonShop Shop(params object[] reports)
        {
            var shop = TestHost.SeedShop();
            // Refreshing the token lets the jobs get past their token check and reach the report
            // calls.
            TestHost.RefreshShopToken();
            TestHost.WriteSellerApi("reports.json", reports);
            return shop;
        }

        private static object Report(string id, string type, string status, DateTime available, string documentId)
        {
            // One UTC timestamp with a Z suffix serves as both created and processing-end time, so
            // the report is created and finished at the same instant.
            var time = available.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
            return new { sellerId = TestHost.SellerId, reportId = id, reportType = type, processingStatus = status, marketplaceIds = new[] { TestHost.MarketplaceId }, createdTime = time, processingEndTime = time, reportDocumentId = documentId };
        }

        /// <summary>Puts one task of the shop on the queue, and empties the queue the job feeds.</summary>
        private static void Send(AmazonShop shop, string queue, object data, string next = null)
        {
            TestHost.Purge(queue);
            if (next != null)
                TestHost.Purge(next);
            // The job reads its step data from the task's ParamsString, here the JSON of data.
            TestHost.Publish(queue, new MQTaskInfo { Shop = shop, Task = new TaskInfo { ShopID = shop.ShopId, IsEnable = true, ParamsString = JsonConvert.SerializeObject(data) }, TaskType = new TaskType { TaskName = queue, IsEnable = true } });
        }

        private static T Params<T>(string message)
        {
            // Two layers of JSON: the message is an MQTaskInfo, and its Task.ParamsString holds
            // the step data.
            return JsonConvert.DeserializeObject<T>(JsonConvert.DeserializeObject<MQTaskInfo>(message).Task.ParamsString);
        }

        [Fact]
        public void ListingStepOneRequestsReportAndQueuesStepTwo()
        {
            var shop = Shop();
            // Step one starts from empty step data and should create a report request.
            Send(shop, QueueNameConfig.LISTINGREPORTSTEPONE, new ReportStepTwoViewData(), QueueNameConfig.LISTINGREPORTSTEPTWO);
            TestHost.RunJob<ListingReportStepOneProcesserJob>();
            var requested = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JArray>(File.ReadAllText(Path.Combine(TestHost.SellerApiData, "reports.json"))).Single();
            Assert.Equal(ListingType, (string)requested["reportType"]);
            var message = Assert.Single(TestHost.Drain(QueueNameConfig.LISTINGREPORTSTEPTWO));
            // Step two's message must carry the id of that new request.
            Assert.Equal(new[] { (string)requested["reportId"] }, Params<ReportStepTwoViewData>(message).ReportRequestIdList);
        }

        [Fact]
        public void ListingStepTwoSendsDoneRequestToStepFour()
        {
            var shop = Shop(Report("7001", ListingType, "IN_QUEUE", DateTime.Now, null));
            TestHost.WriteSellerApi("documents/by_type/" + ListingType + ".txt", "seller-sku\tasin1\nSKU-1\tB0001\n");
            Send(shop, QueueNameConfig.LISTINGREPORTSTEPTWO, new ReportStepTwoViewData { ReportRequestIdList = new[] { "7001" }.ToList() }, QueueNameConfig.LISTINGREPORTSTEPFOUR);
            TestHost.RunJob<ListingReportStepTwoProcesserJob>();
            var message = Assert.Single(TestHost.Drain(QueueNameConfig.LISTINGREPORTSTEPFOUR));
            Assert.Equal("DOC-7001", Params<ReportStepFourViewData>(message).ReportId);
        }

        [Fact]
        public void ListingStepTwoQueuesATaskWithPendingRequestsAgainOnce()
        {
            // Both requests are still in progress, so nothing is ready for step four.
            var shop = Shop(Report("7005", ListingType, "IN_PROGRESS", DateTime.Now, null), Report("7006", ListingType, "IN_PROGRESS", DateTime.Now, null));
            Send(shop, QueueNameConfig.LISTINGREPORTSTEPTWO, new ReportStepTwoViewData { ReportRequestIdList = new[] { "7005", "7006" }.ToList() }, QueueNameConfig.LISTINGREPORTSTEPFOUR);
            TestHost.RunJob<ListingReportStepTwoProcesserJob>();
            // The task goes back on its own queue exactly once, carrying both ids, rather than
            // once per pending id.
            var message = Assert.Single(TestHost.Drain(QueueNameConfig.LISTINGREPORTSTEPTWO));
            Assert.Equal(new[] { "7005", "7006" }, Params<ReportStepTwoViewData>(message).ReportRequestIdList);
            Assert.Empty(TestHost.Drain(QueueNameConfig.LISTINGREPORTSTEPFOUR));
        }

        [Fact]
        public void ListingStepThreeGivesUpAfterTheTasksRetries()
        {
            var shop = Shop();
            Send(shop, QueueNameConfig.LISTINGREPORTSTEPTHREE, new ReportStepThreeViewData { NextToken = "stale" }, QueueNameConfig.LISTINGREPORTSTEPFOUR);
            // Six runs outlast the task's retries. Afterwards the queue must be empty rather than
            // holding the task again.
            for (int run = 0; run < 6; run++)
                TestHost.RunJob<ListingReportStepThreeProcesserJob>();
            Assert.Empty(TestHost.Drain(QueueNameConfig.LISTINGREPORTSTEPTHREE));
        }

        [Fact]
        public void ListingStepThreeListsReportsOfRequests()
        {
            // Two done reports exist, but only 7002 is in the request list, so only its document
            // DOC-L2 may go to step four.
            var shop = Shop(Report("7002", ListingType, "DONE", DateTime.Now, "DOC-L2"), Report("7003", ListingType, "DONE", DateTime.Now, "DOC-L3"));
            Send(shop, QueueNameConfig.LISTINGREPORTSTEPTHREE, new ReportStepThreeViewData { ReportRequestIdList = new[] { "7002" }.ToList() }, QueueNameConfig.LISTINGREPORTSTEPFOUR);
            TestHost.RunJob<ListingReportStepThreeProcesserJob>();
            var message = Assert.Single(TestHost.Drain(QueueNameConfig.LISTINGREPORTSTEPFOUR));
            Assert.Equal("DOC-L2", Params<ReportStepFourViewData>(message).ReportId);
        }

        [Fact]
        public void ListingStepFourReplacesListingsAndClearsOldFolder()
        {
            var shop = Shop(Report("7004", ListingType, "DONE", DateTime.Now, "DOC-L4"));
            // Tab-separated listing document: one active row with an open date in PDT and one
            // inactive row with an empty open date.
            TestHost.WriteSellerApi("documents/DOC-L4.txt", "item-name\tseller-sku\tprice\tquantity\topen-date\tasin1\tstatus\n"
                + "Widget\tSKU-1\t9.99\t5\t2024-04-25 01:12:15 PDT\tB0001\tActive\nGadget\tSKU-2\t4.50\t0\t\tB0002\tInactive\n");
            TestHost.Clear("ListingReport");
            // An old listing row of the same shop, which step four must replace.
            TestHost.Save(new ListingReport { ShopID = shop.ShopId, SellerSku = "OLD", CreateDate = DateTime.Now });
            string root = Appsettings.Instance.GetByKey("Report:filePath");
            // Today's folder is removed so the assertion below counts only the file this run
            // writes.
            string today = Path.Combine(root, DateTime.Now.ToString("yyyyMMdd"));
            if (Directory.Exists(today))
                Directory.Delete(today, true);
            // A folder dated exactly SaveDay days ago, which the job's cleanup of old report
            // folders is expected to delete.
            string old = Path.Combine(root, DateTime.Now.AddDays(-int.Parse(Appsettings.Instance.GetByKey("Report:SaveDay"))).ToString("yyyyMMdd"));
            Directory.CreateDirectory(old);
            File.WriteAllText(Path.Combine(old, "old.txt"), "old");
            Send(shop, QueueNameConfig.LISTINGREPORTSTEPFOUR, new ReportStepFourViewData { ReportId = "DOC-L4" });
            TestHost.RunJob<ListingReportStepFourProcesserJob>();
            var rows = TestHost.Rows<ListingReport>().Where(x => x.ShopID == shop.ShopId).OrderBy(x => x.SellerSku).ToList();
            Assert.Equal(new[] { "SKU-1", "SKU-2" }, rows.Select(x => x.SellerSku));
            // The PDT suffix is dropped and the clock time kept as written: 2024-04-25 01:12:15.
            Assert.Equal(new DateTime(2024, 4, 25, 1, 12, 15), rows[0].OpenDate);
            Assert.Equal(TestHost.ShopName, rows[1].ShopName);
            // The downloaded report is saved under today's folder with the shop name and
            // __ListingReport__ in its file name.
            Assert.Single(Directory.GetFiles(today, TestHost.ShopName + "__ListingReport__*"));
            Assert.False(Directory.Exists(old));
        }

        [Fact]
        public void SettlementReportSendsReportsOfYesterday()
        {
            // Noon yesterday. The second settlement is three days old at noon and the third is a
            // listing report, so only 8001 qualifies.
            var yesterday = DateTime.Now.Date.AddDays(-1).AddHours(12);
            var shop = Shop(Report("8001", SettlementType, "DONE", yesterday, "DOC-S1"), Report("8002", SettlementType, "DONE", yesterday.AddDays(-2), "DOC-S0"),
                Report("8003", ListingType, "DONE", yesterday, "DOC-X"));
            Send(shop, QueueNameConfig.SETTLEMENTREPORT, new SettlementReportViewData(), QueueNameConfig.SETTLEMENTREPORTINFO);
            TestHost.RunJob<SimpleProcesserSettlementReportJob>();
            var message = Assert.Single(TestHost.Drain(QueueNameConfig.SETTLEMENTREPORTINFO));
            Assert.Equal("DOC-S1", Params<ReportViewData>(message).ReportId);
        }

        /// <summary>The job drops the last three rows of every document (SimpleProcesserSettlementReportInfo: 删除最后三行).</summary>
        [Fact]
        public void SettlementReportInfoStoresSummaryAndDetails()
        {
            var shop = Shop(Report("8004", SettlementType, "DONE", DateTime.Now, "DOC-S4"));
            // Detail row template. Only transaction type, order id, SKU, price and fee are set,
            // and the amounts carry a currency code in front.
            string detail = "S4\t\t\t\t\t\tOrder\t{0}\tSKU-1\tUSD10.00\tRMB1.50\n";
            // A header, one summary row with total 123.45, then five detail rows. With the last
            // three rows dropped, only 111-1 and 111-2 remain as details.
            TestHost.WriteSellerApi("documents/DOC-S4.txt", "settlement-id\tsettlement-start-date\tsettlement-end-date\tdeposit-date\ttotal-amount\tcurrency\ttransaction-type\torder-id\tsku\tprice-amount\titem-related-fee-amount\n"
                + "S4\t2024-04-15T00:00:00\t2024-04-29T00:00:00\t2024-05-01T00:00:00\t123.45\tUSD\t\t\t\t\t\n"
                + string.Format(detail, "111-1") + string.Format(detail, "111-2") + string.Format(detail, "111-3") + string.Format(detail, "111-4") + string.Format(detail, "111-5"));
            TestHost.Clear("SettlementReport", "SettlementReportInfo");
            Send(shop, QueueNameConfig.SETTLEMENTREPORTINFO, new ReportViewData { ReportId = "DOC-S4" });
            TestHost.RunJob<SimpleProcesserSettlementReportInfoJob>();
            var report = Assert.Single(TestHost.Rows<SettlementReport>());
            Assert.Equal(("DOC-S4", shop.ShopId, 123.45m), (report.ReportId, report.ShopID, report.TotalAmount.Value));
            var details = TestHost.Rows<SettlementReportInfo>().OrderBy(x => x.OrderId).ToList();
            Assert.Equal(new[] { "111-1", "111-2" }, details.Select(x => x.OrderId));
            // The currency prefixes are stripped, so USD10.00 becomes 10.00 and RMB1.50 becomes
            // 1.50.
            Assert.Equal((10.00m, 1.50m), (details[0].PriceAmount.Value, details[0].ItemRelatedFeeAmount.Value));
            // The downloaded document is not left in today's report folder after the job stores
            // it.
            Assert.Empty(Directory.GetFiles(Path.Combine(Appsettings.Instance.GetByKey("Report:Path"), DateTime.Now.ToString("yyyyMMdd"))));
        }
    }
}
