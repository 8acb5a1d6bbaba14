/*
 * Fetches the line items of each Amazon order in a queued task, replaces the stored item rows, and
 * turns the items of shipped orders into sales records. SaveData reads the task's order list and
 * assigns the per-shop logger, then hands off to Save. Save calls GetOrderItemsFromApi and
 * SaveDetails once per order, and they fill three instance lists that Save clears at its start:
 * new rows, stored rows to delete, and sales records. After the loop, Save writes the items in one
 * pass, maps each sales record to an internal SKU, queues the mapped ones in batches and posts the
 * unmapped ones to the ERP API.
 */
using MarketplaceWebServiceOrders.Model;
using NLog;
using Newtonsoft.Json;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.ERP;
using Selmevan.Amazon.Entity.RequestData;
using Selmevan.Amazon.Entity.ViewData;
using Selmevan.Amazon.Service.RespApi;
using Selmevan.Amazon.Services.Processer;
using Selmevan.Amazon.Services.Processer.Erp;
using Selmevan.Amazon.Task.ProcesserBase;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selmevan.Amazon.Processer.OrderItem
{
    public class SimpleProcesserOrderItem : TaskProcesserBaseOrderItem
    {
        private ILogger logger;
        private OrderService service = new OrderService();

        /// <summary>
        /// Token of the latest further page returned by the item request; GetOrderItemsFromApi
        /// writes it and copies it onto the order being fetched.
        /// </summary>
        public string NextToken;
        private readonly List<SalesInfo> salesInfoList = new List<SalesInfo>();
        public SimpleProcesserOrderItem(string queueName) : base(queueName)
        {
        }
        /// <summary>
        /// Orders taken from the task's JSON parameters; SaveData replaces this list for each task.
        /// </summary>
        private List<OrderViewData> paramList = new List<OrderViewData>();
        private PlatformChannelSKUService platformChannelSKUService = new PlatformChannelSKUService();
        /// <summary>
        /// New item rows built by SaveDetails for every order in the task; Save writes them all at
        /// once.
        /// </summary>
        private List<Entity.OrderItem> listDetails = new List<Entity.OrderItem>();
        /// <summary>
        /// Rows already in the database with the same item ids as the fetched items; Save deletes
        /// them just before the insert.
        /// </summary>
        private List<Entity.OrderItem> listStored = new List<Entity.OrderItem>();

        protected override void SaveData()
        {
            var taskInfo = mqTaskInfo;
            if (taskInfo != null)
            {
                // The logger name joins the queue name and the shop name. Save and its helpers log
                // through this field, so SaveData assigns it before Save is called.
                logger = LogManager.GetLogger(QueueName + taskInfo.Shop.ShopName);
                logger.Info("=======开始保存详情=======");
                // A task with no parameters returns here, and nothing is fetched or written.
                if (string.IsNullOrEmpty(taskInfo.Task.ParamsString))
                {
                    return;
                }
                paramList = JsonConvert.DeserializeObject<List<OrderViewData>>(taskInfo.Task.ParamsString);

                this.Save(paramList, taskInfo);
            }
        }

        /// <summary>
        /// Line items and sales records collect in instance fields across every order in the task,
        /// starting empty for each task. The database write and the queueing each happen once,
        /// after all orders have been fetched.
        /// </summary>
        public void Save(List<OrderViewData> paramList, MQTaskInfo model)
        {
            listDetails.Clear();
            listStored.Clear();
            salesInfoList.Clear();
            // Reused for every order. It is cleared before each fetch, so SaveDetails gets only
            // that order's items, across all pages.
            List<MarketplaceWebServiceOrders.Model.OrderItem> listModelOrderItem = new List<MarketplaceWebServiceOrders.Model.OrderItem>();
            // Sales records that have a usable internal SKU and go to the sales queue.
            List<SalesInfo> listAdd = new List<SalesInfo>();
            // Sales records with no SKU mapping, sent to the ERP irregular-mapping endpoint.
            List<SalesInfo> listNo = new List<SalesInfo>();
            foreach (OrderViewData param in paramList)
            {
                listModelOrderItem.Clear();
                GetOrderItemsFromApi(param, model, listModelOrderItem);
                SaveDetails(listModelOrderItem, param);
            }
            // This is the only point where items are written. The stored rows SaveDetails found
            // for these item ids are deleted here, once every order was fetched, so a failed
            // request leaves them in place.
            if(listDetails.Count>0)
            {
                logger.Info("=======开始保存数据=======");
                if (listStored.Count > 0)
                {
                    service.DelOrderItem(listStored);
                }
                service.SaveOrderItem(listDetails);
                logger.Info("=======结束保存数据=======");
            }
            logger.Info("======开始计算SKU============");
            if(salesInfoList.Count>0)
            {
                // Distinct seller SKUs, so the channel SKU table is read once for the whole task.
                List<string> skus = salesInfoList.Select(s => s.SellerSku).Distinct().ToList();
                var platformChannelSKUS = platformChannelSKUService.GetPlatformChannelSkus("Amazon", skus);
                foreach (SalesInfo item in salesInfoList)
                {
                    // The SKU set in SaveDetails counts as internal only if it is six characters
                    // and parses to a positive integer. For example, SellerSKU "123456-US" gives
                    // Sku "123456", which parses to 123456 and is queued unchanged. "AB-12" fails
                    // to parse, and "-12345" parses to a negative number, so both fall through to
                    // the mapping lookup.
                    int number = 0;
                    int.TryParse(item.Sku, out number);
                    if (number>0&& item.Sku.Length==6)
                    {
                        listAdd.Add(item);
                        continue;
                    }
                    // A mapping must match both the seller SKU and the shop, since the same seller
                    // SKU can map differently per account.
                    var platformEntity = platformChannelSKUS.Find(f => f.MSKU == item.SellerSku&& f.AccountNo==item.ShopName);
                    if(platformEntity!=null)
                    {
                        // The looked-up internal SKU replaces the six-character prefix.
                        item.Sku = platformEntity.SKU;
                        listAdd.Add(item);
                    }
                    else
                    {
                        listNo.Add(item);
                    }
                }
                if(listAdd.Count>0)
                {
                    ///=====批量添加到队列中=========
                    for (int i = 0; i < (listAdd.Count + 99) / 100; i++)
                    {
                        // Batches of at most 100. The loop count is a rounded-up division: 250
                        // records give (250+99)/100 = 3 batches of 100, 100 and 50.
                        List<SalesInfo> subItems = listAdd.Skip(i * 100).Take(100).ToList();
                        MQTaskService.AddTaskInfoToMQForList(AppsettingsHelper.QueueNameConfig.AmazonMskuSales, subItems,AppsettingsHelper.QueueNameConfig.SalesVirtualHost);
                    }
                }
                if(listNo.Count>0)
                {
                    // All unmapped records are posted as one JSON array. Any reply other than
                    // "success" is logged with the payload, and the records are not retried or
                    // kept.
                    var json = JsonConvert.SerializeObject(listNo);
                    var resp = AppsettingsHelper.ErpApi.SetIrregularMapping(json);
                    if(resp!="success")
                    {
                        logger.Error("保存到重新计算失败" + json);
                    }
                   
                }
            }  
            logger.Info("=======结束保存详情=======");
        }

        /// <summary>
        /// 从api获取详情列表
        /// </summary>
        protected void GetOrderItemsFromApi(OrderViewData param, MQTaskInfo model, List<MarketplaceWebServiceOrders.Model.OrderItem> list)
        {

            // The log line tags each order with both its internal id and its Amazon id.
            logger.Info(string.Format("订单ID：{0}，amazonId:${1}", param.OrderId, param.AmazonOrderId));
            OrderItemParam orderParam = new OrderItemParam();
            // The access token comes from the base processor. Endpoint URL, region and seller id
            // come from the task's endpoint and shop.
            orderParam.AccessToken = AccessToken;
            // On the first call this is whatever token the order data carried. Later calls get the
            // page token that the previous response stored on param.
            orderParam.NextToken = param.NextToken;
            orderParam.AmazonOrderId = param.AmazonOrderId;
            orderParam.Url = model.Endpoint.EndpointUrl;
            orderParam.Region = model.Endpoint.AWSArea;
            orderParam.SellerId = model.Shop.SellerID;
            orderParam.ShopName = model.Shop.ShopName;
            // A null result or null payload ends paging silently, and the items gathered so far
            // stay in list.
            var result = AmazonRestApiServices.GetOrderItems(orderParam);
            if (result != null && result.Payload != null)
            {
                if (result.Payload.OrderItems != null && result.Payload.OrderItems.Count > 0)
                {
                    logger.Info("查询下页返回结果：" + result.Payload.OrderItems.Count);
                    // Pages are appended to the caller's list, so all pages of one order collect
                    // in a single list.
                    list.AddRange(result.Payload.OrderItems);
                }
                if (!string.IsNullOrEmpty(result.Payload.NextToken))
                {
                    // The token is stored on both the processor and the order, so the recursive
                    // call requests the next page. Recursion stops when a response has no token,
                    // so the depth equals the number of extra pages.
                    NextToken = result.Payload.NextToken;
                    param.NextToken = NextToken;
                    logger.Info("如有下页：" + result.Payload.NextToken);
                    GetOrderItemsFromApi(param, model, list);
                }
            }
        }

        /// <summary>
        /// Empty override: this processor puts no follow-up data on the queue through the base
        /// hook.
        /// </summary>
        protected override void SetMQData()
        {
        }

        /// <summary>
        /// Stores one monetary amount as its own row and returns the id that service.SaveMoney
        /// gives back, so item rows refer to amounts by id. A missing amount stores nothing and
        /// returns null, and the matching item column stays null.
        /// </summary>
        private int? SaveMoney(MarketplaceWebServiceOrders.Model.Money model)
        {
            if (model != null)
            {
                var m = new Entity.Money { Amount = model.Amount, CurrencyCode = model.CurrencyCode };
                return service.SaveMoney(m);
            }
            return null;
        }


        /// <summary>
        /// Replaces stored items for this order. Existing rows with the same OrderItemId are
        /// buffered in listStored for deletion, and the new rows in listDetails. An empty or null
        /// list does nothing.
        /// </summary>
        private void SaveDetails(List<MarketplaceWebServiceOrders.Model.OrderItem> list, OrderViewData param)
        {

            if (list != null && list.Count > 0)
            {
                logger.Info("=======查询数据库是否存在=======");
                // Duplicate item ids are removed before the existence query.
                List<string> ids = list.Select(x => x.OrderItemId).Distinct().ToList();
                List<Entity.OrderItem> listOrderItem = service.GetOrderItemList(ids);
                logger.Info("=======查询数据库是否结束=======");
                //删除数据库中已存在的数据
                if (listOrderItem != null && listOrderItem.Count > 0)
                {
                    logger.Info("=======删除已存在数据=======");
                    // Existing rows are only collected here. Save deletes them after every order
                    // has been fetched, just before the insert.
                    listStored.AddRange(listOrderItem);
                    logger.Info("=======删除已存在数据结束=======");
                }


                logger.Info("=======保存数据=======");
                foreach (var model in list)
                {
                    logger.Info("详情id:" + model.OrderItemId);
                    // Points stay null unless the item has points granted. The points value is
                    // saved as a money row, and the points count is copied as is.
                    int? pointsNumberId = null;
                    decimal? pointsNumber = null;
                    if (model.PointsGranted != null)
                    {
                        pointsNumberId = SaveMoney(model.PointsGranted.PointsMonetaryValue);
                        pointsNumber = model.PointsGranted.PointsNumber;
                    }
                    // Each of the twelve price, tax, discount and fee amounts is written at once
                    // as its own money row, even though the item row itself waits for the insert
                    // in Save.
                    int? MoneyItemPrice = SaveMoney(model.ItemPrice);
                    int? MoneyShippingPrice = SaveMoney(model.ShippingPrice);
                    int? MoneyGiftWrapPrice = SaveMoney(model.GiftWrapPrice);
                    int? MoneyItemTax = SaveMoney(model.ItemTax);
                    int? MoneyShippingTax = SaveMoney(model.ShippingTax);
                    int? MoneyGiftWrapTax = SaveMoney(model.GiftWrapTax);
                    int? MoneyShippingDiscount = SaveMoney(model.ShippingDiscount);
                    int? MoneyShippingDiscountTax = SaveMoney(model.ShippingDiscountTax);
                    int? MoneyPromotionDiscount = SaveMoney(model.PromotionDiscount);
                    int? MoneyPromotionDiscountTax = SaveMoney(model.PromotionDiscountTax);
                    int? MoneyCodFee = SaveMoney(model.CODFee);
                    int? MoneyCodFeeDiscount = SaveMoney(model.CODFeeDiscount);

                    // When a nested object such as TaxCollection, InvoiceData or
                    // BuyerCustomizedInfo is missing, its fields become empty strings, while a
                    // missing ProductInfo leaves NumberOfItems null. Promotion ids are joined with
                    // commas, and a null list becomes "".
                    Entity.OrderItem orderItem = new Entity.OrderItem
                    {
                        SellerSKU = model.SellerSKU,
                        CreateTime = DateTime.Now,
                        UpdateTime = DateTime.Now,
                        AmazonOrderId = param.AmazonOrderId,
                        ScheduledDeliveryEndDate = model.ScheduledDeliveryEndDate,
                        DeemedResellerCategory = model.DeemedResellerCategory,
                        Model = model.TaxCollection != null ? model.TaxCollection.Model : "",
                        MoneyPointsNumberId = pointsNumberId,
                        MoneyItemPrice = MoneyItemPrice,
                        MoneyShippingPrice = MoneyShippingPrice,
                        MoneyGiftWrapPrice = MoneyGiftWrapPrice,
                        MoneyItemTax = MoneyItemTax,
                        MoneyShippingTax = MoneyShippingTax,
                        MoneyGiftWrapTax = MoneyGiftWrapTax,
                        MoneyShippingDiscount = MoneyShippingDiscount,
                        MoneyShippingDiscountTax = MoneyShippingDiscountTax,
                        MoneyPromotionDiscount = MoneyPromotionDiscount,
                        MoneyPromotionDiscountTax = MoneyPromotionDiscountTax,
                        MoneyCodFee = MoneyCodFee,
                        MoneyCodFeeDiscount = MoneyCodFeeDiscount,
                        PriceDesignation = model.PriceDesignation,
                        ScheduledDeliveryStartDate = model.ScheduledDeliveryStartDate,
                        Asin = model.ASIN,
                        BuyerSelectedInvoiceCategory =model.InvoiceData!=null? model.InvoiceData.BuyerSelectedInvoiceCategory :"",
                        ConditionId = model.ConditionId,
                        ConditionNote = model.ConditionNote,
                        ConditionSubtypeId = model.ConditionSubtypeId,
                        CustomizedURL = model.BuyerCustomizedInfo!=null? model.BuyerCustomizedInfo.CustomizedURL:"",
                        GiftMessageText = model.GiftMessageText,
                        GiftWrapLevel = model.GiftWrapLevel,
                        InvoiceInformation = model.InvoiceData != null ? model.InvoiceData.InvoiceInformation : "",
                        InvoiceRequirement = model.InvoiceData != null ? model.InvoiceData.InvoiceRequirement : "",
                        InvoiceTitle = model.InvoiceData != null ? model.InvoiceData.InvoiceTitle : "",
                        IossNumber = model.IossNumber,
                        IsGift = model.IsGift,
                        IsTransparency = model.IsTransparency,
                        NumberOfItems = model.ProductInfo!= null ? model.ProductInfo.NumberOfItems:null,
                        OrderItemId = model.OrderItemId,
                        PointsNumber = pointsNumber,
                        PromotionIds = String.Join(',', model.PromotionIds ?? new List<string>()),
                        QuantityOrdered = model.QuantityOrdered,
                        QuantityShipped = model.QuantityShipped,
                        ResponsibleParty =  model.TaxCollection != null ? model.TaxCollection.ResponsibleParty : "",
                        SerialNumberRequired = model.SerialNumberRequired,
                        StoreChainStoreId = model.StoreChainStoreId,
                        Title = model.Title,
                        ServerName = ServerName,
                        ShopName = mqTaskInfo.Shop.ShopName
                    };
                  

                    // Buffered until Save writes the items of all orders together.
                    listDetails.Add(orderItem);

                    // Only orders whose trimmed status is exactly "Shipped" produce sales records.
                    // Other items are saved but not counted as sales.
                    if (param.OrderStatus.Trim() == "Shipped")
                    {
                        // Defaults keep the record complete: a null or empty price amount gives 0,
                        // a missing price gives currency "USD", and a missing item count gives 0.
                        // Sku holds the first six characters of the seller SKU when it is longer
                        // than five, so "ABCDEFG" gives "ABCDEF", while "ABC" is kept whole. Save
                        // checks and maps this value later.
                        SalesInfo info = new SalesInfo
                        {
                            AmazonOrderId = param.AmazonOrderId,
                            Asin = model.ASIN,
                            PurchaseDate = param.PurchaseDate,
                            MoneyItemPrice = string.IsNullOrEmpty(model.ItemPrice?.Amount) ? 0 : Convert.ToDecimal(model.ItemPrice?.Amount),
                            CurrencyCode = model.ItemPrice == null ? "USD" : model.ItemPrice.CurrencyCode,
                            NumberOfItems = model.ProductInfo?.NumberOfItems == null ? 0 : Convert.ToInt32(model.ProductInfo?.NumberOfItems),
                            ReCompute = false,
                            SalesChanel = param.SalesChannel,
                            FulfillmentChannel = param.FulfillmentChannel,
                            SellerId = mqTaskInfo.Shop.SellerID,
                            ShopName = mqTaskInfo.Shop.ShopName,
                            SellerSku = model.SellerSKU,
                            Sku = model.SellerSKU.Length > 5 ? model.SellerSKU.Substring(0, 6) : model.SellerSKU
                        };

                        // Save reads this list after all orders are processed, to resolve SKUs and
                        // route each record.
                        salesInfoList.Add(info);
                    }
                }

            }
        }
    }
}
