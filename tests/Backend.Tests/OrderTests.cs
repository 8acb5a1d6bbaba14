using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppsettingsHelper;
using Newtonsoft.Json;
using Selmevan.Amazon.Database.ERP;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.ERP;
using Selmevan.Amazon.Runer.Processer;
using Selmevan.Amazon.Services.Publisher;
using Xunit;

namespace Backend.Tests
{
    /// <summary>The order jobs: order lists, order items and their restarts.</summary>
    public class OrderTests
    {
        /// <summary>
        /// Requests sent to the ERP are appended here one line each. Arrange deletes the file, so a
        /// test can check it is absent when nothing was sent.
        /// </summary>
        private static readonly string ErpLog = Path.Combine(TestHost.SellerApiData, "erp_requests.jsonl");
        /// <summary>
        /// One key serves Redis database 5, which holds the shop's AmazonOrderRunStatus, and
        /// database 4, which holds its access token.
        /// </summary>
        private static readonly string TokenKey = "amazon_" + TestHost.ShopName + "_" + TestHost.SellerId;
        /// <summary>
        /// Order-list parameters: a nine-day window from 1 to 10 May 2024.
        /// </summary>
        private const string Window = "{\"StarTime\":\"2024-05-01T00:00:00Z\",\"EndTime\":\"2024-05-10T00:00:00Z\"}";
        /// <summary>
        /// Order-item parameters: a list holding one shipped order, 111-1.
        /// </summary>
        private const string ShippedOrder = "[{\"AmazonOrderId\":\"111-1\",\"OrderStatus\":\"Shipped\",\"PurchaseDate\":\"2024-05-01T10:00:00Z\",\"SalesChannel\":\"Amazon.com\",\"FulfillmentChannel\":\"AFN\"}]";

        private static object OrderJson(string id, string status, string updated)
        {
            return new
            {
                SellerId = TestHost.SellerId, AmazonOrderId = id, MarketplaceId = TestHost.MarketplaceId, PurchaseDate = "2024-05-01T10:00:00Z",
                LastUpdateDate = updated, OrderStatus = status, SalesChannel = "Amazon.com", FulfillmentChannel = "AFN",
                ShippingAddress = new { Name = "Buyer", City = "Seattle", CountryCode = "US" }, OrderTotal = new { CurrencyCode = "USD", Amount = "15.00" }
            };
        }

        private static object ItemJson(string id, string sku, string price)
        {
            return new { OrderItemId = id, ASIN = "B0" + id, SellerSKU = sku, Title = "new", QuantityOrdered = 1, PromotionIds = (string[])null, ItemPrice = new { CurrencyCode = "USD", Amount = price } };
        }

        /// <summary>
        /// The shop with a fresh token; in the stand-in a shipped order (a numeric and a
        /// non-numeric SKU) and a pending one; the shop's task on the queue.
        /// </summary>
        private static TaskInfo Arrange(string queue, string paramsString)
        {
            var shop = TestHost.SeedShop();
            TestHost.Clear("Orders", "OrderAddress", "Moneys", "OrderItem", "OperationsLogs");
            TestHost.ClearErp("JXC_PlatformChannelSKU");
            // 111-1 was last updated on 2 May and 111-2 on 3 May; the later date is where the
            // task's window is expected to move.
            TestHost.WriteSellerApi("orders.json", new[] { OrderJson("111-1", "Shipped", "2024-05-02T10:00:00Z"), OrderJson("111-2", "Pending", "2024-05-03T10:00:00Z") });
            // 111-1 has a SKU with a numeric prefix and AB-12 without one; 111-2 has 654321.
            TestHost.WriteSellerApi("order_items.json", new Dictionary<string, object[]> { { "111-1", new[] { ItemJson("1", "123456-A", "10.00"), ItemJson("2", "AB-12", "5.00") } }, { "111-2", new[] { ItemJson("3", "654321", "7.00") } } });
            File.Delete(ErpLog);
            TestHost.RefreshShopToken();
            // Removes the run-status entry so no test begins with the shop marked running.
            new RedisHelper(5).Delete(TokenKey);
            foreach (var name in new[] { queue, "AmazonOrders", "AmazonOrderItems" })
                TestHost.Purge(name);
            // Sales messages go to AmazonMskuSales on the key sales.
            TestHost.Purge("AmazonMskuSales", "sales");
            var task = TestHost.SeedTask(shop, queue, paramsString);
            // The published task is the one LocalTaskService returns for the queue, read back
            // after SeedTask stored it.
            TestHost.Publish(queue, new LocalTaskService().GetTaskInfoList(queue).Single());
            return task;
        }

        private static List<SalesInfo> Sales()
        {
            // Each message is a list of SalesInfo, and all of them are flattened into one list.
            return TestHost.Drain("AmazonMskuSales", "sales").SelectMany(JsonConvert.DeserializeObject<List<SalesInfo>>).ToList();
        }

        private static string[] Ids<T>(Func<T, string> id) where T : class
        {
            return TestHost.Rows<T>().Select(id).OrderBy(x => x).ToArray();
        }

        [Fact]
        public void OrderJobSavesWindowOrdersAndMovesTask()
        {
            var task = Arrange("orderlist", Window);
            TestHost.RunJob<SimpleProcesserOrderJob>();

            Assert.Equal(new[] { "111-1", "111-2" }, Ids<Order>(x => x.AmazonOrderId));
            Assert.All(TestHost.Rows<Order>(), x => Assert.Equal(TestHost.SellerId, x.SellerId));
            Assert.Equal(2, TestHost.Rows<OrderAddress>().Count);
            Assert.Equal(new[] { "1", "2", "3" }, Ids<OrderItem>(x => x.OrderItemId));
            Assert.Equal(new[] { "10.00", "5.00", "7.00" }, Ids<Money>(x => x.Amount));
            // Only 123456-A yields a sale, as 123456. Pending 111-2 adds none, and AB-12 goes to
            // the ERP log instead.
            Assert.Equal("123456", Assert.Single(Sales()).Sku);
            Assert.Contains("AB-12", Assert.Single(File.ReadAllLines(ErpLog)));
            // Order messages begin with the seller id and a blank line.
            Assert.StartsWith(TestHost.SellerId + "\n\n", Assert.Single(TestHost.Drain("AmazonOrders")));
            // Two item messages, one per order.
            Assert.Equal(2, TestHost.Drain("AmazonOrderItems").Count(x => x.StartsWith(TestHost.SellerId + "\n\n")));
            var moved = JsonConvert.DeserializeObject<ProcesserTaskTypeViewData>(TestHost.Rows<TaskInfo>().Single(x => x.TaskInfoId == task.TaskInfoId).ParamsString);
            // StarTime advanced to the latest LastUpdateDate, 2024-05-03 10:00 UTC.
            Assert.Equal(new DateTime(2024, 5, 3, 10, 0, 0, DateTimeKind.Utc), moved.StarTime.Value.ToUniversalTime());
        }

        [Fact]
        public void OrderJobReplacesStoredOrderOfSameSellerOnly()
        {
            Arrange("orderlist", Window);
            // Adds an order with the same id under another seller, which must stay Pending, and an
            // item titled old that the fetched item must replace.
            TestHost.Save(new Order { AmazonOrderId = "111-1", SellerId = TestHost.SellerId, OrderStatus = "Pending", ServerName = "old" },
                new Order { AmazonOrderId = "111-1", SellerId = "OTHER", OrderStatus = "Pending", ServerName = "old" },
                new OrderItem { OrderItemId = "1", AmazonOrderId = "111-1", Title = "old", ServerName = "old" });
            TestHost.RunJob<SimpleProcesserOrderJob>();

            var orders = TestHost.Rows<Order>().Where(x => x.AmazonOrderId == "111-1").ToList();
            Assert.Equal("Shipped", Assert.Single(orders, x => x.SellerId == TestHost.SellerId).OrderStatus);
            Assert.Equal("Pending", Assert.Single(orders, x => x.SellerId == "OTHER").OrderStatus);
            Assert.Equal("new", Assert.Single(TestHost.Rows<OrderItem>(), x => x.OrderItemId == "1").Title);
        }

        [Fact]
        public void OrderRestartJobStoresOrdersThroughOrderService()
        {
            Arrange("OrderListRestart", Window);
            TestHost.RunJob<SimpleProcesserOrderReStartJob>();

            Assert.Equal(new[] { "111-1", "111-2" }, Ids<Order>(x => x.AmazonOrderId));
            Assert.Equal(new[] { "1", "2", "3" }, Ids<OrderItem>(x => x.OrderItemId));
            // Each stored item links to its price row.
            Assert.All(TestHost.Rows<OrderItem>(), x => Assert.NotNull(x.MoneyItemPrice));
            Assert.Equal("123456", Assert.Single(Sales()).Sku);
            Assert.Contains("AB-12", Assert.Single(File.ReadAllLines(ErpLog)));
        }

        [Fact]
        public void OrderItemJobMapsSkusThroughErpChannelSkus()
        {
            Arrange("orderdetail", ShippedOrder);
            // Mapping AB-12 to 778899 lets it produce a sale instead of an ERP request.
            using (var erp = new ErpDatabaseContext())
            {
                erp.PlatformChannelSkus.Add(new PlatformChannelSKU { MSKU = "AB-12", Platform = "Amazon", AccountNo = TestHost.ShopName, SKU = "778899", CreateUser = "test" });
                erp.SaveChanges();
            }
            TestHost.RunJob<SimpleProcesserOrderItemJob>();

            Assert.Equal(new[] { "1", "2" }, Ids<OrderItem>(x => x.OrderItemId));
            Assert.Equal(2, TestHost.Rows<Money>().Count);
            Assert.Equal(new[] { "123456", "778899" }, Sales().Select(x => x.Sku).OrderBy(x => x));
            // With every SKU mapped, no ERP request is written.
            Assert.False(File.Exists(ErpLog));
            // After the job, the shop's run status in Redis database 5 shows it not running.
            Assert.False(JsonConvert.DeserializeObject<AmazonOrderRunStatus>(new RedisHelper(5).Get(TokenKey)).IsRunning);
        }

        [Fact]
        public void OrderItemRestartJobWaitsWhileShopIsRunning()
        {
            Arrange("OrderdetailRestart", ShippedOrder);
            // Marks the shop running; the restart job must store nothing while this entry is set.
            new RedisHelper(5).Set(TokenKey, "{\"IsRunning\":true}");
            TestHost.RunJob<SimpleProcesserOrderItemRestartJob>();
            Assert.Empty(TestHost.Rows<OrderItem>());

            // Once the entry is removed, the same queued task is processed on the next run.
            new RedisHelper(5).Delete(TokenKey);
            TestHost.RunJob<SimpleProcesserOrderItemRestartJob>();
            Assert.Equal(new[] { "1", "2" }, Ids<OrderItem>(x => x.OrderItemId));
            Assert.Contains("AB-12", Assert.Single(File.ReadAllLines(ErpLog)));
        }

        [Fact]
        public void OrderJobGivesUpOnAWindowTheApiRefuses()
        {
            Arrange("orderlist", "{}");
            TestHost.RunJob<SimpleProcesserOrderJob>();

            Assert.Empty(TestHost.Rows<Order>());
            Assert.Contains("GetOrdersBadRequest", Assert.Single(TestHost.Rows<OperationsLogs>()).Content);
            Assert.Single(TestHost.Drain("orderlist"));
        }

        [Fact]
        public void OrderItemTaskWithAnOrderTheApiRefusesKeepsTheStoredItems()
        {
            Arrange("orderdetail", ShippedOrder.Replace("}]", "},{\"AmazonOrderId\":\"999-9\",\"OrderStatus\":\"Shipped\"}]"));
            TestHost.Save(new OrderItem { OrderItemId = "1", AmazonOrderId = "111-1", Title = "old", ServerName = "old" });
            TestHost.RunJob<SimpleProcesserOrderItemJob>();

            // The old item of 111-1 stays and item 2 is never added, so one refused order keeps
            // the whole task's items from being stored.
            Assert.Equal("old", Assert.Single(TestHost.Rows<OrderItem>()).Title);
            Assert.Contains("GetOrderItems999-9NotFound", Assert.Single(TestHost.Rows<OperationsLogs>()).Content);
            Assert.Single(TestHost.Drain("orderdetail"));
        }

        [Fact]
        public void TaskWithoutShopIsLoggedByEachConsumerBase()
        {
            Arrange("orderlist", Window);
            // Each queue gets a message with no shop in it.
            foreach (var queue in new[] { "orderlist", "orderdetail", "OrderListRestart" })
            {
                TestHost.Purge(queue);
                TestHost.Publish(queue, "{}");
            }
            TestHost.RunJob<SimpleProcesserOrderJob>();
            TestHost.RunJob<SimpleProcesserOrderItemJob>();
            TestHost.RunJob<SimpleProcesserOrderReStartJob>();

            // Each of the three jobs logs the null reference once with ShopName null.
            Assert.Equal(3, TestHost.Rows<OperationsLogs>().Count(x => x.ShopName == null && x.Content.StartsWith("Object reference not set")));
        }

        [Fact]
        public void TaskOfShopWithExpiredTokenStaysQueued()
        {
            Arrange("OrderListRestart", Window);
            // The token in Redis database 4 expired a minute ago.
            new RedisHelper(4).Set(TokenKey, JsonConvert.SerializeObject(new AmazonAccessTokenItem { AccessToken = "expired", AccessTokenExpiresData = DateTime.Now.AddMinutes(-1) }));
            TestHost.RunJob<SimpleProcesserOrderReStartJob>();

            Assert.Empty(TestHost.Rows<Order>());
            Assert.Single(TestHost.Drain("OrderListRestart"));
            Assert.Contains("token已过期", Assert.Single(TestHost.Rows<OperationsLogs>()).Content);
        }

        [Fact]
        public void TaskOfShopWithoutTokenIsDroppedOrKeptAsItsBaseSays()
        {
            Arrange("orderlist", Window);
            TestHost.Purge("OrderListRestart");
            // A restart task for the same shop, so both job kinds meet the missing token.
            TestHost.SeedTask(TestHost.Rows<AmazonShop>().Single(), "OrderListRestart", Window);
            TestHost.Publish("OrderListRestart", new LocalTaskService().GetTaskInfoList("OrderListRestart").Single());
            // With the token removed, the orderlist task is dropped while the OrderListRestart
            // task stays. Only one log row names the missing token.
            new RedisHelper(4).Delete(TokenKey);
            TestHost.RunJob<SimpleProcesserOrderJob>();
            TestHost.RunJob<SimpleProcesserOrderReStartJob>();

            Assert.Empty(TestHost.Rows<Order>());
            Assert.Empty(TestHost.Drain("orderlist"));
            Assert.Single(TestHost.Drain("OrderListRestart"));
            Assert.Contains("未找到token", Assert.Single(TestHost.Rows<OperationsLogs>()).Content);
        }
    }
}
