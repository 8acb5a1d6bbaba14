/*
 * Queue processor for order-list tasks. The base class supplies mqTaskInfo, AccessToken and
 * ServerName, and SaveData hands the current task to OrderSyncService to fetch orders for its
 * shop. A logger named after the queue and the shop records the start of each task.
 */
using System;
using System.Collections.Generic;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Services.Publisher;
using Selmevan.Amazon.Services.Processer;
using NLog;
using Newtonsoft.Json;
using Selmevan.Amazon.Task.ProcesserBase;
using Selmevan.Amazon.Service.RespApi;

namespace Selmevan.Amazon.Processer.Order
{
    /// <summary>
    /// 查询订单队列
    /// </summary>
    public class SimpleProcesserOrder : TaskProcesserBaseOrderList
    {

        OrderService service = new OrderService();

        private NLog.ILogger logger;
        public string ItemNextToken = "";
        public string NextToken;
        /// <summary>
        /// FBA订单快递号列表
        /// </summary>
        public List<OrderViewData> ShipmentIdList = new List<OrderViewData>();
        public List<ShopInfoDetailViewData> ShipmentStatusList = new List<ShopInfoDetailViewData>();

        public SimpleProcesserOrder(string queueName) : base(queueName)
        {

        }
        protected override void SaveData()
        {
            // With no current task, SaveData does nothing.
            if (this.mqTaskInfo != null)
            {
                 // The logger is recreated on each call, so one processor instance logs under the
                 // shop of whichever task it is handling.
                 logger = LogManager.GetLogger(base.QueueName + "_" + this.mqTaskInfo.Shop.ShopName);
                logger.Info(this.mqTaskInfo.SequenceNumber+"查询订单开始");

                var pageCount = Convert.ToInt32(AppsettingsHelper.Appsettings.Instance.GetByKey("Order:OrderListPage"));

                // Passes the task along with the access token and server name held by the base
                // class.
                new OrderSyncService().GetList(mqTaskInfo, this.AccessToken, this.ServerName, "", int.MaxValue);
            }
        }
    }
}
