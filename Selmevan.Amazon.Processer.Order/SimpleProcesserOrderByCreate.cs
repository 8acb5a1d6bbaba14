/*
 * Pulls one shop's orders from the Amazon orders API for the time window stored in the task's JSON
 * parameters, one page at a time. For each order it stores the order, its address and all of its
 * line items, replacing any stored rows with the same ids. SaveData drives order paging through
 * the shared NextToken field. GetList fetches and saves each page, then moves the window start
 * forward. SaveShipmentData pages each order's items through the shared ItemNextToken field, and
 * SaveDetails stores them and sends sales records for shipped orders onward. The logger is created
 * in SaveData and used by every later step, so the other methods depend on SaveData having run
 * first.
 */
using MarketplaceWebServiceOrders.Model;
using NLog;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.RequestData;
using Selmevan.Amazon.Entity.ViewData;
using Selmevan.Amazon.Services;
using Selmevan.Amazon.Services.Processer;
using Selmevan.Amazon.Task.ProcesserBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Selmevan.Amazon.Processer.Order
{
    /// <summary>
    /// 订单列表查询
    /// </summary>
    public class SimpleProcesserOrderByCreate : TaskProcesserBase
    {
        /// <summary>
        /// Assigned only in SaveData, named from the queue and the shop name; every other method
        /// writes to it.
        /// </summary>
        private ILogger logger;

        /// <summary>
        /// Used for all database lookups, deletes and inserts, and to write the task's updated
        /// parameters back.
        /// </summary>
        private OrderService service = new OrderService();

        /// <summary>
        /// Paging token for the order list. GetList sets it from each response and empties it when
        /// no page follows; a non-empty value makes the next GetList request the following page.
        /// </summary>
        public string NextToken;



        //下页itemid的id

        public string ItemNextToken = "";



        /// <summary>
        /// 订单id号列表
        /// </summary>
        public List<OrderViewData> ShipmentIdList = new List<OrderViewData>();

        /// <summary>
        /// 订单状态
        /// </summary>
        public List<ShopInfoDetailViewData> ShipmentStatusList = new List<ShopInfoDetailViewData>();




        /// <summary>
        /// The queue name goes to the base class; here it also names the logger and picks the
        /// detail queue in AddDetailsToMQ.
        /// </summary>
        public SimpleProcesserOrderByCreate(string queueName) : base(queueName)
        {

        }





        /// <summary>
        /// Fetches the first page unconditionally, then keeps fetching while GetList leaves a token
        /// behind.
        /// </summary>
        protected override void SaveData()
        {

            // Without a task, nothing is fetched or logged.
            if (this.mqTaskInfo != null)
            {
                logger = LogManager.GetLogger(this.QueueName + "_" + mqTaskInfo.Shop.ShopName);

                logger.Info("查询订单开始");
                GetList();
                // Ends only when GetList empties NextToken; GetList's early return on empty
                // parameters leaves the token unchanged.
                while (!string.IsNullOrEmpty(NextToken))
                {
                    GetList();
                }
                logger.Info("查询订单结束");
            }
        }

        /// <summary>
        /// 请求amazon数据
        /// </summary>
        private void GetList()
        {
            // Empty task parameters mean there is no window to query, so no request is made and
            // NextToken is not touched.
            if (string.IsNullOrEmpty(mqTaskInfo.Task.ParamsString))
            {
                return;
            }

            // The task's parameter string is deserialised again on every page call.
            var paramType = Newtonsoft.Json.JsonConvert.DeserializeObject<ProcesserTaskTypeViewData>(mqTaskInfo.Task.ParamsString);
            List<MarketplaceWebServiceOrders.Model.Order> list = null;

            // Times go out in UTC with no offset, and a missing StarTime or EndTime is sent as an
            // empty string; marketplace ids "A" and "B" are sent as "A,B".
            var param = new GetOrdersParam
            {
                StartTime = paramType.StarTime == null ? "" : paramType.StarTime.Value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss"),
                EndTime = paramType.EndTime == null ? "" : paramType.EndTime.Value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss"),
                MarketplaceIds = string.Join(',', mqTaskInfo.AmazonMarketplaces.Select(x => x.MarketplaceId).ToList()),
                Url = mqTaskInfo.Endpoint.EndpointUrl,
                Region = mqTaskInfo.Endpoint.AWSArea,
                AccessToken = AccessToken,
                SellerId = mqTaskInfo.Shop.SellerID,
                ShopName = mqTaskInfo.Shop.ShopName,
            };

            // The first call has no token; later calls continue from the page the previous
            // response pointed to.
            if (!string.IsNullOrEmpty(NextToken))
                param.NextToken = this.NextToken;






            var result = AmazonRestApiServices.GetOrders(param);

            if (result != null && result.Payload != null)
            {
                // An empty page leaves list null, so nothing below saves or moves the window,
                // while paging still follows the token.
                if (result.Payload.Orders != null && result.Payload.Orders.Count > 0)
                {
                    logger.Info("查询下页返回结果：" + result.Payload.Orders.Count);
                    list = result.Payload.Orders;

                }
                // A missing or empty token clears NextToken, which is the only way the loop in
                // SaveData stops; a null result or payload clears it too.
                if (!string.IsNullOrEmpty(result.Payload.NextToken))
                {
                    NextToken = result.Payload.NextToken;
                    logger.Info("如有下页：" + result.Payload.NextToken);

                }
                else
                {
                    NextToken = "";
                }

            }
            else
            {
                NextToken = "";
            }


            if (list != null && list.Count > 0)
            {
                // The window start advances to the newest LastUpdateDate on this page, and it is
                // written only after the page's orders are saved. If saving fails, the next run
                // fetches this page again.
                var start = list.Max(x => x.LastUpdateDate);
                // This call also fetches and saves every order's items before it returns, so the
                // window moves only after items are stored as well.
                SaveShipmentData(list);
                UpdateTaskInfo(start);
            }
        }

        /// <summary>
        /// Re-reads the task's current parameter string, sets StarTime to the given newest
        /// LastUpdateDate and EndTime to the local current time, and passes the JSON with the task
        /// id to the service.
        /// </summary>
        private void UpdateTaskInfo(DateTime start)
        {
            //更新task数据
            var taskParam = Newtonsoft.Json.JsonConvert.DeserializeObject<ProcesserTaskTypeViewData>(mqTaskInfo.Task.ParamsString);
            taskParam.StarTime = start;
            taskParam.EndTime = DateTime.Now;
            service.GetTaskInfo(mqTaskInfo.Task.TaskInfoId, Newtonsoft.Json.JsonConvert.SerializeObject(taskParam));
        }


        /// <summary>
        /// Overrides the base hook with an empty body, so this processor adds nothing to the queue
        /// at that point.
        /// </summary>
        protected override void SetMQData()
        {

        }

        /// <summary>
        /// Builds one detail task per entry in ShipmentIdList, carrying that entry as JSON along
        /// with the shop, endpoint and marketplaces; an empty list sends nothing.
        /// </summary>
        private void AddDetailsToMQ()
        {
            if (ShipmentIdList.Count > 0)
            {
                var mqList = new List<MQTaskInfo>();
                foreach (var item in ShipmentIdList)
                {
                    // The task name is ORDERDTAILS when this processor's queue is ORDERLIST, and
                    // ORDERETAILSRESTART for any other queue.
                    var model = new MQTaskInfo
                    {
                        SequenceNumber = AppsettingsHelper.Sequence.SequenceNuber,
                        Shop = mqTaskInfo.Shop,
                        Task = new TaskInfo
                        {
                            CreateData = DateTime.Now,
                            ShopID = mqTaskInfo.Shop.ShopId,
                            IsEnable = true,
                            ParamsClassType = "Selmevan.Amazon.Entity.OrderViewData",
                            ParamsString = Newtonsoft.Json.JsonConvert.SerializeObject(item)
                        },
                        TaskType = new TaskType
                        {
                            IsEnable = true,
                            TaskName = this.QueueName == AppsettingsHelper.QueueNameConfig.ORDERLIST ? AppsettingsHelper.QueueNameConfig.ORDERDTAILS : AppsettingsHelper.QueueNameConfig.ORDERETAILSRESTART
                        },
                        Endpoint = this.mqTaskInfo.Endpoint,
                        AmazonMarketplaces = this.mqTaskInfo.AmazonMarketplaces
                    };
                    mqList.Add(model);
                }



                // The whole batch is handed to the queue in one call.
                MQTaskService.AddTaskInfoToMQ(mqList, "/");
            }
        }


        /// <summary>
        /// Saves one page of orders: it first deletes stored copies, then inserts each order with
        /// its address, and finally loops over that order's item pages.
        /// </summary>
        private void SaveShipmentData(List<MarketplaceWebServiceOrders.Model.Order> list)
        {
            if (list != null && list.Count > 0)
            {
                logger.Info("订单数据:" + list.Count);

                // Stored orders with these Amazon ids for this seller are looked up and deleted
                // together with their addresses, so fetching a page again replaces rows instead of
                // duplicating them.
                List<string> amazonids = list.Select(x => x.AmazonOrderId).ToList();
                var orderList = service.GetOrderList(amazonids, mqTaskInfo.Shop.SellerID);
                if (orderList != null && orderList.Count > 0)
                {
                    var addressIds = orderList.Select(x => x.ShippingAddressId).ToList();

                    var addressList = service.GetAddressesList(addressIds);

                    service.Del(addressList, orderList);
                }

                foreach (var item in list)
                {
                    logger.Info("保存订单:" + item.AmazonOrderId);

               


                    // Stays 0 when the order has no shipping address, and the order row is saved
                    // with ShippingAddressId 0.
                    var addressId = 0;
                    if (item.ShippingAddress != null)
                    {
                        //保存地址表
                         var address = new OrderAddress
                        {
                            District = item.ShippingAddress.District,
                            AddressLine1 = item.ShippingAddress.AddressLine1,
                            City = item.ShippingAddress.City,
                            CountryCode = item.ShippingAddress.CountryCode,
                            Name = item.ShippingAddress.Name,
                            PostalCode = item.ShippingAddress.PostalCode,
                            StateOrRegion = item.ShippingAddress.StateOrRegion,
                            AddressLine2 = item.ShippingAddress.AddressLine2,
                            AddressLine3 = item.ShippingAddress.AddressLine3,
                            AddressType = item.ShippingAddress.AddressType,
                            County = item.ShippingAddress.County,
                            IsAddressSharingConfidential = item.ShippingAddress.IsAddressSharingConfidential,
                            Municipality = item.ShippingAddress.Municipality,
                            Phone = item.ShippingAddress.Phone,
                            CreateTime= DateTime.Now,
                            UpdateTime= DateTime.Now,
                       ServerName=ServerName

                        };


                        // The id returned here links the order row to its address row.
                        addressId = service.SaveAddress(address);
                    }
                    // Amount and CurrencyCode become empty strings when OrderTotal is null, and
                    // only the first PaymentMethodDetails entry is kept, or an empty string if
                    // there is none.
                    var model = new Entity.Order
                    {
                        CbaDisplayableShippingLabel = item.CbaDisplayableShippingLabel,
                        CurrencyCode = item.OrderTotal == null ? "" : item.OrderTotal.CurrencyCode,
                        EarliestDeliveryDate = item.EarliestDeliveryDate,
                        EarliestShipDate = item.EarliestShipDate,
                        IsEstimatedShipDateSet = item.IsEstimatedShipDateSet,
                        LastUpdateDate = item.LastUpdateDate,
                        LatestDeliveryDate = item.LatestDeliveryDate,
                        LatestShipDate = item.LatestShipDate,
                        PaymentMethodDetails = item.PaymentMethodDetails.Count > 0 ? item.PaymentMethodDetails[0] : string.Empty,
                        PromiseResponseDueDate = item.PromiseResponseDueDate,
                        PurchaseDate = item.PurchaseDate,
                        AmazonOrderId = item.AmazonOrderId,
                        Amount = item.OrderTotal == null ? "" : item.OrderTotal.Amount,
                        BuyerCounty = item.BuyerCounty,
                        BuyerName = item.BuyerName,
                        EasyShipShipmentStatus = item.EasyShipShipmentStatus,
                        FulfillmentChannel = item.FulfillmentChannel,
                        IsBusinessOrder = item.IsBusinessOrder,
                        IsGlobalExpressEnabled = item.IsGlobalExpressEnabled,
                        IsISPU = item.IsISPU,
                        IsPremiumOrder = item.IsPremiumOrder,
                        IsPrime = item.IsPrime,
                        IsReplacementOrder = item.IsReplacementOrder,
                        IsSoldByAB = item.IsSoldByAB,
                        MarketplaceId = item.MarketplaceId,
                        NumberOfItemsShipped = item.NumberOfItemsShipped,
                        NumberOfItemsUnshipped = item.NumberOfItemsUnshipped,
                        OrderChannel = item.OrderChannel,
                        OrderStatus = item.OrderStatus,
                        OrderType = item.OrderType,
                        PaymentMethod = item.PaymentMethod,
                        PurchaseOrderNumber = item.PurchaseOrderNumber,
                        ReplacedOrderId = item.ReplacedOrderId,
                        SalesChannel = item.SalesChannel,
                        SellerId = mqTaskInfo.Shop.SellerID,
                        SellerOrderId = item.SellerOrderId,
                        ShipmentServiceLevelCategory = item.ShipmentServiceLevelCategory,
                        ShippedByAmazonTFM = item.ShippedByAmazonTFM,
                        ShippingAddressId = addressId,
                        ShipServiceLevel = item.ShipServiceLevel,
                        TfmShipmentStatus = item.TFMShipmentStatus,
                        CreateTime = DateTime.Now,
                        UpdateTime = DateTime.Now,
                        ShopName = mqTaskInfo.Shop.ShopName,
                        ServerName = this.ServerName
                    };
                    #region aa
                    // OrderViewData below reads model.Id after this call to identify the saved
                    // row.
                    service.Save(model);

                    // SaveDetails takes the order status from this value to decide on sales
                    // records, and copies the purchase date and channels into those records.
                    var orderViewData = new OrderViewData
                    {
                        OrderId = model.Id,
                        AmazonOrderId = item.AmazonOrderId,
                        PurchaseDate = item.PurchaseDate,
                        OrderStatus = item.OrderStatus,
                        SalesChannel = item.SalesChannel,
                        FulfillmentChannel = item.FulfillmentChannel,
                    };

                    // Item paging uses the shared ItemNextToken field. The first call sends
                    // whatever value it holds, which is empty only because the previous order's
                    // loop ran until the token cleared; a request that returns no payload clears
                    // it too.
                    SaveOrderItem(orderViewData);
                    // A 100 ms pause separates every item request, including the first.
                    System.Threading.Thread.Sleep(100);
                    while (!string.IsNullOrEmpty(ItemNextToken))
                    {
                        SaveOrderItem(orderViewData);
                        System.Threading.Thread.Sleep(100);
                    }
                    #endregion
                }
            }




        }


        /// <summary>
        /// 订单详情
        /// </summary>
        /// <param name="param"></param>
        private void SaveOrderItem(OrderViewData param)
        {
            // Stays null unless the response carries at least one item.
            List<MarketplaceWebServiceOrders.Model.OrderItem> list = null;

            // Sends the current ItemNextToken even when it is empty, which is how the first page
            // of an order is requested.
            var results = this.AmazonRestApiServices.GetOrderItems(new OrderItemParam
            {
                AccessToken = this.AccessToken,
                NextToken = this.ItemNextToken,
                AmazonOrderId = param.AmazonOrderId,
                Url = mqTaskInfo.Endpoint.EndpointUrl,
                Region = mqTaskInfo.Endpoint.AWSArea,
                SellerId = mqTaskInfo.Shop.SellerID,
                ShopName = mqTaskInfo.Shop.ShopName
            });

            // A null response or payload empties the token, which ends the caller's item loop for
            // this order.
            if (results != null && results.Payload != null)
            {
                if (results.Payload.OrderItems != null && results.Payload.OrderItems.Count > 0)
                {
                    logger.Info("查询下页返回结果：" + results.Payload.OrderItems.Count);
                    list = results.Payload.OrderItems;
                }
                if (!string.IsNullOrEmpty(results.Payload.NextToken))
                {
                    ItemNextToken = results.Payload.NextToken;
                    logger.Info("如有下页：" + results.Payload.NextToken);

                }
                else
                {
                    ItemNextToken = "";
                }
            }
            else
            {
                ItemNextToken = "";
            }
            logger.Info("=======请求亚马索结束=======");

            // Called even when list is null; SaveDetails skips null or empty lists, so only the
            // token update matters then.
            SaveDetails(list, param);

        }


        /// <summary>
        /// 发送到Amazon销售
        /// </summary>
        /// <param name="salesInfoList"></param>
        private void SendAmazonSales(List<SalesInfo> salesInfoList)
        {

            //计算所有sku 根据sku是msku还是fnsku来判断是否发送到云仓库
            logger.Info("======开始计算SKU============");
            // Each sales record is routed by its six-character Sku into one of these two lists.
            var mskuSales = new List<SalesInfo>();

            var fnskuSales = new List<SalesInfo>();
            // An empty input list sends nothing anywhere.
            if (salesInfoList.Count > 0)
            {
                foreach (var item in salesInfoList)
                {
                    var skuNumber = 0;
                    // The six-character Sku decides the route: it goes to the MSKU list only if it
                    // parses as a positive int, so "123456" is MSKU while "12AB34", "000000" or
                    // "-12345" all fall to the FNSKU list. TryParse leaves skuNumber at 0 on failure,
                    // so the test stays valid.
                    int.TryParse(item.Sku, out skuNumber);
                    if (skuNumber > 0)
                    {
                        //记录发送到云仓库 MSku销售数量

                        mskuSales.Add(item);
                    }
                    else
                    {
                        //记录 FNsku的销售数量
                        fnskuSales.Add(item);
                    }
                }


                if (mskuSales.Count > 0)
                {
                    // All MSKU records go out as a single list message to the AmazonMskuSales
                    // queue on the sales virtual host.
                    MQTaskService.AddTaskInfoToMQForList(AppsettingsHelper.QueueNameConfig.AmazonMskuSales, mskuSales, AppsettingsHelper.QueueNameConfig.SalesVirtualHost);
                }
                if (fnskuSales.Count > 0)
                {
                    // FNSKU records are posted as one JSON array. Any reply other than "success"
                    // is only logged with the JSON and not retried.
                    string json = Newtonsoft.Json.JsonConvert.SerializeObject(fnskuSales);
                    var result = AppsettingsHelper.ErpApi.SetIrregularMapping(json);
                    if (result != "success")
                    {
                        logger.Error("保存到重新计算失败" + json);
                    }
                    //保存 到未知fnsku重拾计算  
                }
            }


        }



        /// <summary>
        /// Stores one page of items for an order. Stored items with the same ids are deleted first,
        /// each item and its money amounts are inserted, and sales records are built for shipped
        /// orders and sent on.
        /// </summary>
        private void SaveDetails(List<MarketplaceWebServiceOrders.Model.OrderItem> list, OrderViewData param)
        {
            if (list != null && list.Count > 0)
            {
                var orderItems = new List<Entity.OrderItem>();
                var salesInfoList = new List<SalesInfo>();


                logger.Info("=======查询数据库是否存在=======");




                // Distinct item ids are looked up and any stored matches are deleted, so a
                // repeated fetch replaces item rows rather than adding copies.
                List<string> ids = list.Select(x => x.OrderItemId).Distinct().ToList(); ;
                var sqlLists = service.GetOrderItemList(ids);
                logger.Info("=======查询数据库是否结束=======");
                if (sqlLists != null && sqlLists.Count > 0)
                {
                    logger.Info("=======删除已存在数据=======");
                    service.DelOrderItem(sqlLists);
                    logger.Info("=======删除已存在数据结束=======");
                }



                logger.Info("=======保存数据=======");

                foreach (var item in list)
                {
                    logger.Info("详情id:" + item.OrderItemId);
                    // Both stay null when the item has no PointsGranted.
                    int? pointsId = null;
                    decimal? points = null;
                    if (item.PointsGranted != null)
                    {
                        pointsId = SaveMoney(item.PointsGranted.PointsMonetaryValue);
                        points = item.PointsGranted.PointsNumber;
                    }

                    // Each call inserts a separate Money row and returns its id, or null when that
                    // amount is absent, so one item can add up to thirteen Money rows counting
                    // points.
                    var itemprice = SaveMoney(item.ItemPrice);
                    var shippingPrice = SaveMoney(item.ShippingPrice);
                    var GiftWrapPrice = SaveMoney(item.GiftWrapPrice);
                    var ItemTax = SaveMoney(item.ItemTax);
                    var ShippingTax = SaveMoney(item.ShippingTax);
                    var GiftWrapTax = SaveMoney(item.GiftWrapTax);
                    var ShippingDiscount = SaveMoney(item.ShippingDiscount);
                    var ShippingDiscountTax = SaveMoney(item.ShippingDiscountTax);
                    var PromotionDiscount = SaveMoney(item.PromotionDiscount);
                    var PromotionDiscountTax = SaveMoney(item.PromotionDiscountTax);
                    var CODFee = SaveMoney(item.CODFee);
                    var CODFeeDiscount = SaveMoney(item.CODFeeDiscount);
                    // Fields under TaxCollection, InvoiceData or BuyerCustomizedInfo become empty
                    // strings when that parent is null, NumberOfItems is null without ProductInfo,
                    // and a null PromotionIds list joins to an empty string.
                    var orderItem = new Entity.OrderItem
                    {
                        SellerSKU = item.SellerSKU,
                        CreateTime = DateTime.Now,
                        UpdateTime = DateTime.Now,
                        AmazonOrderId = param.AmazonOrderId,
                        ScheduledDeliveryEndDate = item.ScheduledDeliveryEndDate,
                        DeemedResellerCategory = item.DeemedResellerCategory,

                        Model = item.TaxCollection == null ? "" : item.TaxCollection.Model,

                        MoneyPointsNumberId = pointsId,
                        MoneyItemPrice = itemprice,
                        MoneyShippingPrice = shippingPrice,
                        MoneyGiftWrapPrice = GiftWrapPrice,
                        MoneyItemTax = ItemTax,
                        MoneyShippingTax = ShippingTax,
                        MoneyGiftWrapTax = GiftWrapTax,
                        MoneyShippingDiscount = ShippingDiscount,
                        MoneyShippingDiscountTax = ShippingDiscountTax,
                        MoneyPromotionDiscount = PromotionDiscount,
                        MoneyPromotionDiscountTax = PromotionDiscountTax,
                        MoneyCodFee = CODFee,
                        MoneyCodFeeDiscount = CODFeeDiscount,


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
                        OrderItemId = item.OrderItemId,

                        PointsNumber = points,
                        PromotionIds = string.Join(',', item.PromotionIds ?? new List<string>()),
                        QuantityOrdered = item.QuantityOrdered,
                        QuantityShipped = item.QuantityShipped,
                        ResponsibleParty = item.TaxCollection == null ? "" : item.TaxCollection.ResponsibleParty,
                        SerialNumberRequired = item.SerialNumberRequired,
                        StoreChainStoreId = item.StoreChainStoreId,
                        Title = item.Title,
                        ServerName = this.ServerName,
                        ShopName = mqTaskInfo.Shop.ShopName,
                    };
                    // Items are collected here and inserted in one batch after the loop.
                    orderItems.Add(orderItem);


                    // The comparison is exact and case-sensitive after trimming, so a status such
                    // as "shipped" builds no sales record; items of every status are still saved.
                    if (param.OrderStatus.Trim() == "Shipped") //如果是已配送的订单
                    {

                        // A missing or empty price amount gives 0, and a null ItemPrice gives
                        // currency "USD". Sku keeps the first six characters when SellerSKU is
                        // longer than five, so "123456-XL" becomes "123456" and "AB12" stays
                        // "AB12".
                        SalesInfo salesInfo = new SalesInfo()
                        {
                            AmazonOrderId = param.AmazonOrderId,
                            Asin = item.ASIN,
                            MoneyItemPrice = string.IsNullOrEmpty(item.ItemPrice?.Amount) ? 0 : Convert.ToDecimal(item.ItemPrice?.Amount),
                            CurrencyCode = item.ItemPrice == null ? "USD" : item.ItemPrice.CurrencyCode,
                            PurchaseDate = param.PurchaseDate,
                            NumberOfItems = item.ProductInfo == null ? 0 : Convert.ToInt32(item.ProductInfo?.NumberOfItems),
                            ReCompute = false,
                            SalesChanel = param.SalesChannel,
                            FulfillmentChannel = param.FulfillmentChannel,
                            SellerId = mqTaskInfo.Shop.SellerID,
                            ShopName = mqTaskInfo.Shop.ShopName,
                            SellerSku = item.SellerSKU,
                            Sku = item.SellerSKU.Length > 5 ? item.SellerSKU.Substring(0, 6) : item.SellerSKU,
                        };

                        salesInfoList.Add(salesInfo);

                    }



                }
                logger.Info("=======开始保存数据=======");
                // Called only when the page had items, since the enclosing check skips empty
                // lists.
                service.SaveOrderItem(orderItems);



                // Runs after the items are saved; when no item came from a shipped order the list
                // is empty and nothing is sent.
                SendAmazonSales(salesInfoList);
                logger.Info("=======结束保存数据=======");
            }

        }


        /// <summary>
        /// 保存金额数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private int? SaveMoney(MarketplaceWebServiceOrders.Model.Money model)
        {
            // An absent amount yields null and the item's matching money id stays empty; otherwise
            // amount and currency are copied into a new row, whose id comes back from the service.
            if (model != null)
            {
                var value = new Entity.Money
                {
                    Amount = model.Amount,
                    CurrencyCode = model.CurrencyCode
                };
                return this.service.SaveMoney(value);
            }
            return null;
        }







    }
}
