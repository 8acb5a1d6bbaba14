/*
 * Syncs Amazon orders for the shops whose seller IDs are listed in configuration. SaveData reads
 * the order-list tasks, keeps those whose shop seller ID appears in the "Order:SellerIds" setting,
 * and passes each shop's Redis-stored access token to OrderSyncService. UpdateOrderItem applies
 * the same filter and logs, per shop, how many orders OrderService returns for the configured time
 * window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AppsettingsHelper;
using NLog;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Services;
using Selmevan.Amazon.Services.Processer;
using Selmevan.Amazon.Services.Publisher;

namespace Selmevan.Amazon.Processer.Order
{
    public class SimpleProcesserOrderConsole
    {
        public void SaveData()
        {
            var taskService = new LocalTaskService();
            var mqTaskService = new MQTaskService();
            var taskInfoList = taskService.GetTaskInfoList(QueueNameConfig.ORDERLIST);
            // Split does not trim, so "A,B" matches sellers "A" and "B", but "A, B" yields " B",
            // which matches no seller ID.
            List<string> sellerIds = Appsettings.Instance.GetByKey("Order:SellerIds").Split(',').ToList();
            taskInfoList = taskInfoList.Where(x => sellerIds.Contains(x.Shop.SellerID)).ToList();
           
            if (taskInfoList != null)
            {
                foreach (var item in taskInfoList)
                {
                    // Each task syncs on its own thread with its own Redis helper, so one slow
                    // shop does not hold back the others, and one shop's failure is logged on its
                    // thread instead of ending the process.
                    new Thread(new ThreadStart(delegate ()
                    {
                        try
                        {
                            using var redisHelper = new RedisHelperNew(4);
                            // The token key joins shop name and seller ID, so shop "X" with seller
                            // "S1" reads "amazon_X_S1".
                            var atRedisKey = "amazon_" + item.Shop.ShopName + "_" + item.Shop.SellerID;
                            var accessTokenJson=redisHelper.GetStringKey(atRedisKey);
                            // A shop with no stored token is skipped without any log entry.
                            if (!String.IsNullOrEmpty(accessTokenJson))
                            {
                                var amazonToken = Newtonsoft.Json.JsonConvert.DeserializeObject<AmazonAccessTokenItem>(accessTokenJson);
                                new OrderSyncService().GetList(item, amazonToken.AccessToken, Appsettings.Instance.GetByKey("Servers:ServerName"), "", int.MaxValue);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors go to a logger named per shop, so shop "X" logs under
                            // "order_X".
                            LogManager.GetLogger("order_" + item.Shop.ShopName).Error(ex);
                        }
                    })).Start();
                }
            
                // Blocks until a line is entered, so the method does not return while the sync
                // threads are still starting and running.
                Console.ReadLine();
            }
        }

        public void UpdateOrderItem()
        {
            Logger logger = LogManager.GetLogger("OrderItem");
            var taskService = new LocalTaskService();
            var taskInfoList = taskService.GetTaskInfoList(QueueNameConfig.ORDERLIST);

            List<string> sellerIds = Appsettings.Instance.GetByKey("Order:SellerIds").Split(',').ToList();
            taskInfoList = taskInfoList.Where(x => sellerIds.Contains(x.Shop.SellerID)).ToList();
            foreach (var item in taskInfoList)
            {
                // Both dates are parsed on every pass; unparsable text makes Convert.ToDateTime
                // throw, which stops the remaining shops.
                var startTime = Convert.ToDateTime(Appsettings.Instance.GetByKey("StarTime"));
                var endTime = Convert.ToDateTime(Appsettings.Instance.GetByKey("EndTime"));

                List<OrderViewData> orderData = new OrderService().GetOrderId(startTime, endTime, item.Shop.ShopName);
                // Shop name and count are joined without a separator, so shop "X" with 12 orders
                // logs "X12".
                logger.Info(item.Shop.ShopName + orderData.Count.ToString());
            }
        }
    }
}
