/*
 * Pulls one shop's orders from the Amazon orders REST endpoint for a queued task and stores them,
 * with their line items. It then routes sales records for shipped items onward. GetList builds the
 * request from the task's parameter JSON. For each non-empty page it calls SaveOrders, which fills
 * a list of order views; then SaveItem, which walks those views through GetOrderItemsFromApi and
 * SaveDetails; and then UpdateTaskInfo, which moves the task's time window forward. Further pages
 * come by recursion on the next token until pageCount runs out. The logger field is set only in
 * GetList, so the other methods expect GetList to have run first on the same instance.
 */
using AppsettingsHelper;
using MarketplaceWebServiceOrders.Model;
using Newtonsoft.Json;
using NLog;
using RestSharp.Extensions;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.RequestData;
using Selmevan.Amazon.Entity.ViewData;
using Selmevan.Amazon.Services;
using Selmevan.Amazon.Services.Processer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Order = MarketplaceWebServiceOrders.Model.Order;
using OrderItem = MarketplaceWebServiceOrders.Model.OrderItem;

namespace Selmevan.Amazon.Service.RespApi
{
    public class OrderSyncService
    {
        /// <summary>
        /// Shared by the delete calls and the task parameter update across the methods below.
        /// </summary>
        private OrderService service = new OrderService();
        private SqlSugarDbContext sqlSugarDbContext = new SqlSugarDbContext();
        /// <summary>
        /// Reassigned on each GetList call to a logger named after the current shop.
        /// </summary>
        private NLog.ILogger logger;
        /// <summary>
        /// pageCount caps the pages read by one top-level call. With pageCount 3 and a token on
        /// every reply, calls run with 3, 2 and 1, and the call with 1 does not recurse, so three
        /// pages are read. An empty nextToken means the first page.
        /// </summary>
        public void GetList(MQTaskInfo qTaskInfo, string accessToken, string serverName, string nextToken, int pageCount)
        {
            logger = LogManager.GetLogger("order_" + qTaskInfo.Shop.ShopName);
            logger.Info(qTaskInfo.Shop.ShopName + "查询订单开始");
            Console.WriteLine(qTaskInfo.Shop.ShopName + "查询订单开始");
            // A task with no parameter JSON is dropped before any request is made, and the
            // end-of-query log line is not written.
            if (string.IsNullOrEmpty(qTaskInfo.Task.ParamsString))
            {
                return;
            }
            var model = JsonConvert.DeserializeObject<ProcesserTaskTypeViewData>(qTaskInfo.Task.ParamsString);
            List<MarketplaceWebServiceOrders.Model.Order> list = null;
            var orderList = new List<OrderViewData>();
            logger.Info(qTaskInfo.Shop.ShopName + "第1步解析队列数据");
            // Null window bounds become empty strings. Set bounds are converted to UTC and
            // formatted to the second with no offset suffix, so a local 14:30:00 at UTC+8 is sent
            // as 06:30:00. Marketplace ids are sent comma-separated.
            var requestParam = new GetOrdersParam
            {
                StartTime = model.StarTime == null ? "" : model.StarTime.Value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss"),
                EndTime = model.EndTime == null ? "" : model.EndTime.Value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss"),
                MarketplaceIds = string.Join(',', qTaskInfo.AmazonMarketplaces.Select(x => x.MarketplaceId).ToList()),
                Url = qTaskInfo.Endpoint.EndpointUrl,
                Region = qTaskInfo.Endpoint.AWSArea,
                AccessToken = accessToken,
                SellerId = qTaskInfo.Shop.SellerID,
                ShopName = qTaskInfo.Shop.ShopName
            };
            // Only paging calls carry a token; the time window fields are sent on every call.
            if (!string.IsNullOrEmpty(nextToken))
            {
                requestParam.NextToken = nextToken;
            }
            logger.Info(qTaskInfo.Shop.ShopName + "第2步调用amazon订单接口");
            Console.WriteLine(qTaskInfo.Shop.ShopName + "第2步调用amazon订单接口");
            var apiOrder = new AmazonRestApiService().GetOrders(requestParam);
            logger.Info(qTaskInfo.Shop.ShopName + "第3步 解析接口返回数据");
            Console.WriteLine(qTaskInfo.Shop.ShopName + "第3步 解析接口返回数据");

            // A null response or payload skips both saving and paging. A page with no orders saves
            // nothing but can still page on.
            if (apiOrder != null && apiOrder.Payload != null)
            {
                if (apiOrder.Payload.Orders != null && apiOrder.Payload.Orders.Count > 0)
                {
                    list = apiOrder.Payload.Orders;
                    logger.Info(qTaskInfo.Shop.ShopName + "第4步 保存订单数据,获取到订单" + list.Count.ToString());
                    Console.WriteLine(qTaskInfo.Shop.ShopName + "第4步 保存订单数据");
                    // SaveOrders must run before SaveItem, because it fills orderList, which
                    // SaveItem walks to fetch each order's items.
                    SaveOrders(list, qTaskInfo, serverName, orderList);
                    logger.Info(qTaskInfo.Shop.ShopName + "第5步 保存订单详情");
                    Console.WriteLine(qTaskInfo.Shop.ShopName + "第5步 保存订单详情");
                    SaveItem(orderList, qTaskInfo, serverName, accessToken);
                    logger.Info(qTaskInfo.Shop.ShopName + "第6步 修改店铺最后更新时间");
                    Console.WriteLine(qTaskInfo.Shop.ShopName + "第6步 修改店铺最后更新时间");
                    // The newest LastUpdateDate on this page becomes the next window start, so
                    // each saved page moves the task's window forward and the last page processed
                    // sets the final value.
                    var maxTime = list.Max(x => x.LastUpdateDate);
                    UpdateTaskInfo(maxTime, qTaskInfo);
                }
                if (!string.IsNullOrEmpty(apiOrder.Payload.NextToken) && pageCount > 1)
                {
                    // Each page re-reads the access token from the cache instead of reusing the
                    // one passed in, since a long paged run can outlive a token. If the cache
                    // entry is missing, paging goes on with the token passed in.
                    string store;
                    using (var redisHelper = new RedisHelperNew(4))
                    {
                        store = redisHelper.GetStringKey("amazon_" + qTaskInfo.Shop.ShopName + "_" + qTaskInfo.Shop.SellerID);
                    }
                    var pageToken = accessToken;
                    if (!string.IsNullOrEmpty(store))
                    {
                        logger.Info(qTaskInfo.Shop.ShopName + "第0步 取accessToken");
                        var accessTokenResp = JsonConvert.DeserializeObject<AmazonAccessTokenItem>(store);
                        pageToken = accessTokenResp.AccessToken;
                    }
                    // The recursion depth equals the number of pages read, and passing pageCount -
                    // 1 makes it end even if tokens keep coming.
                    GetList(qTaskInfo, pageToken, serverName, apiOrder.Payload.NextToken, pageCount - 1);
                }
            }
            logger.Info(qTaskInfo.Shop.ShopName + "查询订单结束");
            Console.WriteLine(qTaskInfo.Shop.ShopName + "查询订单结束");
        }
        /// <summary>
        /// 本次任务最后更新时间存入队列中
        /// </summary>
        /// <param name="start"></param>
        /// <param name="qTaskInfo"></param>
        private void UpdateTaskInfo(DateTime start, MQTaskInfo qTaskInfo)
        {
            // Re-reads the queued parameters so that only the two window bounds change and every
            // other field carries over as queued.
            var model = JsonConvert.DeserializeObject<ProcesserTaskTypeViewData>(qTaskInfo.Task.ParamsString);

            Console.WriteLine(start);
            // ToLocalTime treats an Unspecified or UTC value as UTC and converts it to the
            // machine's zone, which matches GetList converting it back to UTC on the next run.
            model.StarTime = start.ToLocalTime();
            Console.WriteLine(model.StarTime);
            // The end bound trails now by two minutes, and the string round trip drops fractional
            // seconds, so 10:15:42.731 becomes 10:13:42.
            model.EndTime = Convert.ToDateTime(DateTime.Now.AddMinutes(-2).ToString("yyyy-MM-dd HH:mm:ss"));
            // Hands the updated parameter JSON, keyed by TaskInfoId, to the order service.
            service.GetTaskInfo(qTaskInfo.Task.TaskInfoId, JsonConvert.SerializeObject(model));
        }
        /// <summary>
        /// 保存订单主信息
        /// </summary>
        /// <param name="list"></param>
        /// <param name="qTaskInfo"></param>
        /// <param name="serverName"></param>
        /// <param name="orderViewList"></param>
        private void SaveOrders(List<MarketplaceWebServiceOrders.Model.Order> list, MQTaskInfo qTaskInfo, string serverName, List<OrderViewData> orderViewList)
        {
            // Does nothing for a null or empty list. Otherwise it builds one order row and one
            // view per API order, then inserts all order rows in one batch after the loop.
            if (list != null && list.Count > 0)
            {
                // Existing rows for these order ids and this seller are deleted first, so a
                // re-synced order replaces its old row instead of adding a second one.
                var ids = list.Select(x => x.AmazonOrderId).ToList();
                //删除之前老数据
                service.Del(ids, qTaskInfo.Shop.SellerID);

                var orderList = new List<Selmevan.Amazon.Entity.Orders>();

                foreach (var order in list)
                {
                    // ShippingAddressId stays 0 when the order has no shipping address.
                    var addressId = 0;
                    if (order.ShippingAddress != null)
                    {
                        //保存地址数据
                        var address = new OrderAddress
                        {
                            District = order.ShippingAddress.District,
                            AddressLine1 = order.ShippingAddress.AddressLine1,
                            City = order.ShippingAddress.City,
                            CountryCode = order.ShippingAddress.CountryCode,
                            Name = order.ShippingAddress.Name,
                            PostalCode = order.ShippingAddress.PostalCode,
                            StateOrRegion = order.ShippingAddress.StateOrRegion,
                            AddressLine2 = order.ShippingAddress.AddressLine2,
                            AddressLine3 = order.ShippingAddress.AddressLine3,
                            AddressType = order.ShippingAddress.AddressType,
                            County = order.ShippingAddress.County,
                            IsAddressSharingConfidential = order.ShippingAddress.IsAddressSharingConfidential,
                            Municipality = order.ShippingAddress.Municipality,
                            Phone = order.ShippingAddress.Phone,
                            CreateTime = DateTime.Now,
                            UpdateTime = DateTime.Now,
                            ServerName = serverName
                        };
                        // Each address is inserted right away, one database call per order, so
                        // that its id is available for the order row.
                        addressId = new SqlSugarDbContext().AddOrderAddress(address);
                    }


                    // A missing OrderTotal leaves CurrencyCode and Amount empty, and only the
                    // first payment method detail is kept.
                    var orderEntity = new Selmevan.Amazon.Entity.Orders
                    {
                        CbaDisplayableShippingLabel = order.CbaDisplayableShippingLabel,
                        CurrencyCode = order.OrderTotal == null ? "" : order.OrderTotal.CurrencyCode,
                        EarliestDeliveryDate = order.EarliestDeliveryDate,
                        EarliestShipDate = order.EarliestShipDate,
                        IsEstimatedShipDateSet = order.IsEstimatedShipDateSet,
                        LastUpdateDate = order.LastUpdateDate,
                        LatestDeliveryDate = order.LatestDeliveryDate,
                        LatestShipDate = order.LatestShipDate,
                        PaymentMethodDetails = order.PaymentMethodDetails.Count > 0 ? order.PaymentMethodDetails[0] : string.Empty,
                        PromiseResponseDueDate = order.PromiseResponseDueDate,
                        PurchaseDate = order.PurchaseDate,
                        AmazonOrderId = order.AmazonOrderId,
                        Amount = order.OrderTotal == null ? "" : order.OrderTotal.Amount,
                        BuyerCounty = order.BuyerCounty,
                        BuyerName = order.BuyerName,
                        EasyShipShipmentStatus = order.EasyShipShipmentStatus,
                        FulfillmentChannel = order.FulfillmentChannel,
                        IsBusinessOrder = order.IsBusinessOrder,
                        IsGlobalExpressEnabled = order.IsGlobalExpressEnabled,
                        IsISPU = order.IsISPU,
                        IsPremiumOrder = order.IsPremiumOrder,
                        IsPrime = order.IsPrime,
                        IsReplacementOrder = order.IsReplacementOrder,
                        IsSoldByAB = order.IsSoldByAB,
                        MarketplaceId = order.MarketplaceId,
                        NumberOfItemsShipped = order.NumberOfItemsShipped,
                        NumberOfItemsUnshipped = order.NumberOfItemsUnshipped,
                        OrderChannel = order.OrderChannel,
                        OrderStatus = order.OrderStatus,
                        OrderType = order.OrderType,
                        PaymentMethod = order.PaymentMethod,
                        PurchaseOrderNumber = order.PurchaseOrderNumber,
                        ReplacedOrderId = order.ReplacedOrderId,
                        SalesChannel = order.SalesChannel,
                        SellerId = qTaskInfo.Shop.SellerID,
                        SellerOrderId = order.SellerOrderId,
                        ShipmentServiceLevelCategory = order.ShipmentServiceLevelCategory,
                        ShippedByAmazonTFM = order.ShippedByAmazonTFM,
                        ShippingAddressId = addressId,
                        ShipServiceLevel = order.ShipServiceLevel,
                        TfmShipmentStatus = order.TFMShipmentStatus,
                        CreateTime = DateTime.Now,
                        UpdateTime = DateTime.Now,
                        ShopName = qTaskInfo.Shop.ShopName,
                        ServerName = serverName
                    };

                    orderList.Add(orderEntity);
                    // The view carries what later steps need: the order id for item calls, plus
                    // status, channels and purchase date for sales records.
                    var orderView = new OrderViewData
                    {
                        OrderId = orderEntity.Id,
                        AmazonOrderId = order.AmazonOrderId,
                        PurchaseDate = order.PurchaseDate,
                        OrderStatus = order.OrderStatus,
                        SalesChannel = order.SalesChannel,
                        FulfillmentChannel = order.FulfillmentChannel
                    };
                    orderViewList.Add(orderView);
                }
                logger.Info("订单号：" + string.Join(',', orderList.Select(x => x.AmazonOrderId).ToArray()));
                new SqlSugarDbContext().AddOrder(orderList);
            }
        }

        /// <summary>
        /// Collects item rows and sales records across all orders and writes them only after the
        /// loop. Item rows go in one batch insert. Sales records are either queued in batches of
        /// 100 or posted for recalculation, depending on their SKU prefix.
        /// </summary>
        public void SaveItem(List<OrderViewData> paramList, MQTaskInfo model, string serverName, string accessToken)
        {
            List<OrderItem> orderItemsFromApi = new List<OrderItem>();
            List<SalesInfo> listMskuSales = new List<SalesInfo>();
            List<SalesInfo> listReCompute = new List<SalesInfo>();
            var listDetails = new List<Selmevan.Amazon.Entity.OrderItem>();
            var salesInfoList = new List<SalesInfo>();
            foreach (OrderViewData param in paramList)
            {
                // One buffer is reused for every order, so it is cleared before each fetch;
                // SaveDetails copies what it needs into listDetails.
                orderItemsFromApi.Clear();
                //调用接口获取订单详情
                GetOrderItemsFromApi(param, model, orderItemsFromApi, accessToken);
                // A 600 ms pause after each order's item fetch spaces out calls to the endpoint,
                // so 50 orders add about 30 seconds.
                Thread.Sleep(600);
                SaveDetails(orderItemsFromApi, param, model, listDetails, salesInfoList, serverName);
                logger.Info(model.Shop.ShopName + "获取到详情" + orderItemsFromApi.Count.ToString());
            }
            if (listDetails.Count > 0)
            {
                new SqlSugarDbContext().AddOrderItem(listDetails);
            }
            if (salesInfoList.Count > 0)
            {
                foreach (var item in salesInfoList)
                {
                    var skuNumber = 0;
                    // A SKU that fails to parse, or parses to zero or less, leaves skuNumber at zero
                    // and is routed to recalculation.
                    Int32.TryParse(item.Sku, out skuNumber);
                    if (skuNumber > 0)
                    {
                        listMskuSales.Add(item);
                    }
                    else
                    {
                        listReCompute.Add(item);
                    }
                }
                if (listMskuSales.Count > 0)
                {
                    // Splits the records into batches of 100: 250 records give i = 0, 1, 2 and
                    // batches of 100, 100 and 50.
                    for (int i = 0; i < listMskuSales.Count / 100 + 1; i++)
                    {
                        var batch = listMskuSales.Skip(i * 100).Take(100).ToList();
                        // Each batch is sent as one message to the MSKU sales queue on the sales
                        // virtual host.
                        new MQTaskService().AddTaskInfoToMQForList(QueueNameConfig.AmazonMskuSales, batch, QueueNameConfig.SalesVirtualHost);
                    }
                }
                if (listReCompute.Count > 0)
                {
                    // All records that need recalculation go in one JSON call. Any reply other
                    // than exactly "success" is logged with the payload, and the records are not
                    // retried.
                    string reComputeJson = JsonConvert.SerializeObject(listReCompute);
                    string getResult=ErpApi.SetIrregularMapping(reComputeJson);
                    if (getResult != "success")
                    {
                        logger.Error("保存到重新计算失败" + reComputeJson);
                    }
                }
            }
        }

        /// <summary>
        /// 调用接口获取订单项数据
        /// </summary>
        /// <param name="param"></param>
        /// <param name="model"></param>
        /// <param name="list"></param>
        /// <param name="accessToken"></param>
        protected void GetOrderItemsFromApi(OrderViewData param, MQTaskInfo model, List<MarketplaceWebServiceOrders.Model.OrderItem> list, string accessToken)
        {
            // Appends every item page of one order to list by recursion. Each reply with a
            // NextToken stores that token on param and calls again, so the pages arrive in order.
            // The first call uses whatever NextToken param already holds, and afterwards
            // param.NextToken is left set to the last token received.
            var api = new AmazonRestApiService();
            var requestParam = new OrderItemParam
            {
                AccessToken = accessToken,
                NextToken = param.NextToken,
                AmazonOrderId = param.AmazonOrderId,
                Url = model.Endpoint.EndpointUrl,
                Region = model.Endpoint.AWSArea,
                SellerId = model.Shop.SellerID,
                ShopName = model.Shop.ShopName
            };
            var result = api.GetOrderItems(requestParam);
            // A null reply or payload ends the chain, and items from earlier pages stay in list.
            if (result != null && result.Payload != null)
            {
                if (result.Payload.OrderItems != null && result.Payload.OrderItems.Count > 0)
                {
                    list.AddRange(result.Payload.OrderItems);
                }
                if (!string.IsNullOrEmpty(result.Payload.NextToken))
                {
                    param.NextToken = result.Payload.NextToken;
                    GetOrderItemsFromApi(param, model, list, accessToken);
                }
            }
        }

        /// <summary>
        /// 保存金额信息并获得Id
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private int? SaveMoney(MarketplaceWebServiceOrders.Model.Money model)
        {
            // Inserts an amount and returns its new id only when the amount is positive. A null
            // Money, a null amount (read as zero), or a zero or negative amount returns null, so
            // "0.00" links no row while "12.50" links a new one. A non-numeric amount makes
            // Convert.ToDecimal throw.
            if (model != null)
            {
                var money = new Moneys
                {
                    Amount = model.Amount,
                    CurrencyCode = model.CurrencyCode
                };

                if (Convert.ToDecimal(model.Amount) > 0)
                {
                    return new SqlSugarDbContext().AddMoneys(money);
                }

            }
            return null;
        }
        /// <summary>
        /// 保存订单详情
        /// </summary>
        /// <param name="list"></param>
        /// <param name="param"></param>
        /// <param name="qTaskInfo"></param>
        /// <param name="listDetails"></param>
        /// <param name="salesInfoList"></param>
        private void SaveDetails(List<MarketplaceWebServiceOrders.Model.OrderItem> list, OrderViewData param, MQTaskInfo qTaskInfo, List<Selmevan.Amazon.Entity.OrderItem> listDetails, List<SalesInfo> salesInfoList, string serverName)
        {
            // Deletes earlier rows for these item ids, then adds one item row per API item to
            // listDetails, inserting up to thirteen money rows per item along the way. When the
            // order is shipped, it also adds one sales record per item.
            if (list != null && list.Count > 0)
            {
                // Duplicate item ids are collapsed before the delete.
                var ids = list.Select(x => x.OrderItemId).Distinct().ToList();
                //删除之前老数据
                service.DelOrderItem(ids);
                foreach (var item in list)
                {
                    int? pointsMonetaryValue = null;
                    decimal? pointsNumber = null;
                    // Without PointsGranted, both points fields stay null.
                    if (item.PointsGranted != null)
                    {
                        pointsMonetaryValue = SaveMoney(item.PointsGranted.PointsMonetaryValue);
                        pointsNumber = item.PointsGranted.PointsNumber;
                    }

                    //保存金额数据
                    var itemPrice = SaveMoney(item.ItemPrice);
                    var shippingPrice = SaveMoney(item.ShippingPrice);
                    var giftWrapPrice = SaveMoney(item.GiftWrapPrice);
                    var itemTax = SaveMoney(item.ItemTax);
                    var shippingTax = SaveMoney(item.ShippingTax);
                    var giftWrapTax = SaveMoney(item.GiftWrapTax);
                    var shippingDiscount = SaveMoney(item.ShippingDiscount);
                    var shippingDiscountTax = SaveMoney(item.ShippingDiscountTax);

                    var promotionDiscount = SaveMoney(item.PromotionDiscount);
                    var promotionDiscountTax = SaveMoney(item.PromotionDiscountTax);
                    var codFee = SaveMoney(item.CODFee);
                    var codFeeDiscount = SaveMoney(item.CODFeeDiscount);

                    //保存订单详情数据

                    var orderItem = new Selmevan.Amazon.Entity.OrderItem
                    {
                        SellerSKU = item.SellerSKU,
                        ScheduledDeliveryEndDate = item.ScheduledDeliveryEndDate,
                        DeemedResellerCategory = item.DeemedResellerCategory,
                        Model = item.TaxCollection == null ? "" : item.TaxCollection.Model,
                        MoneyPointsNumberId = pointsMonetaryValue,
                        MoneyItemPrice = itemPrice,
                        MoneyShippingPrice = shippingPrice,
                        MoneyGiftWrapPrice = giftWrapPrice,
                        MoneyItemTax = itemTax,
                        MoneyShippingTax = shippingTax,
                        MoneyGiftWrapTax = giftWrapTax,

                        MoneyShippingDiscount = shippingDiscount,
                        MoneyShippingDiscountTax = shippingDiscountTax,
                        MoneyPromotionDiscount = promotionDiscount,
                        MoneyPromotionDiscountTax = promotionDiscountTax,
                        MoneyCodFee = codFee,
                        MoneyCodFeeDiscount = codFeeDiscount,

                        PriceDesignation = item.PriceDesignation,
                        ScheduledDeliveryStartDate = item.ScheduledDeliveryStartDate,
                        Asin = item.ASIN,
                        BuyerSelectedInvoiceCategory = item.InvoiceData == null ? "" : item.InvoiceData.BuyerSelectedInvoiceCategory,
                        ConditionId = item.ConditionId,
                        ConditionNote = item.ConditionNote,
                        ConditionSubtypeId = item.ConditionSubtypeId,
                        CustomizedURL = item.BuyerCustomizedInfo == null ? "" : item.BuyerCustomizedInfo.CustomizedURL,
                        GiftMessageText = item.GiftMessageText,
                        GiftWrapLevel = item.GiftWrapLevel,
                        InvoiceInformation = item.InvoiceData == null ? "" : item.InvoiceData.InvoiceInformation,
                        InvoiceRequirement = item.InvoiceData == null ? "" : item.InvoiceData.InvoiceRequirement,
                        InvoiceTitle = item.InvoiceData == null ? "" : item.InvoiceData.InvoiceTitle,
                        IossNumber = item.IossNumber,
                        IsGift = item.IsGift,
                        IsTransparency = item.IsTransparency,
                        NumberOfItems = item.ProductInfo == null ? null : item.ProductInfo.NumberOfItems,
                        AmazonOrderId = param.AmazonOrderId,
                        OrderItemId = item.OrderItemId,
                        PointsNumber = pointsNumber,
                        PromotionIds = string.Join(',', item.PromotionIds ?? new List<string>()),
                        QuantityOrdered = item.QuantityOrdered,
                        QuantityShipped = item.QuantityShipped,
                        ResponsibleParty = item.TaxCollection == null ? "" : item.TaxCollection.ResponsibleParty,
                        SerialNumberRequired = item.SerialNumberRequired,
                        StoreChainStoreId = item.StoreChainStoreId,
                        Title = item.Title,
                        CreateTime = DateTime.Now,
                        UpdateTime = DateTime.Now,
                        ServerName = serverName,
                        ShopName = qTaskInfo.Shop.ShopName,
                    };

                    listDetails.Add(orderItem);

                    // Only orders whose status is Shipped, ignoring surrounding spaces, produce
                    // sales records; other statuses store item rows only.
                    if (param.OrderStatus.Trim() == "Shipped")
                    {
                        // A missing ItemPrice gives a price of 0 and currency USD, and a missing
                        // NumberOfItems gives 0. Sku takes the first six characters of SellerSKU
                        // when it is longer than five, else the whole SKU. So "123456-US" gives
                        // "123456", which SaveItem queues, while "AB12-X" gives "AB12-X", which
                        // goes to recalculation.
                        var sale = new SalesInfo
                        {
                            AmazonOrderId = param.AmazonOrderId,
                            Asin = item.ASIN,
                            PurchaseDate = param.PurchaseDate,
                            MoneyItemPrice = string.IsNullOrEmpty(item.ItemPrice?.Amount) ? 0 : Convert.ToDecimal(item.ItemPrice?.Amount),
                            CurrencyCode = item.ItemPrice == null ? "USD" : item.ItemPrice.CurrencyCode,
                            NumberOfItems = item.ProductInfo == null || item.ProductInfo.NumberOfItems == null ? 0 : Convert.ToInt32(item.ProductInfo?.NumberOfItems),
                            ReCompute = false,
                            SalesChanel = param.SalesChannel,
                            FulfillmentChannel = param.FulfillmentChannel,
                            SellerId = qTaskInfo.Shop.SellerID,
                            ShopName = qTaskInfo.Shop.ShopName,
                            SellerSku = item.SellerSKU,
                            Sku = item.SellerSKU.Length > 5 ? item.SellerSKU.Substring(0, 6) : item.SellerSKU
                        };
                        salesInfoList.Add(sale);
                    }
                }
            }
        }
    }
}
