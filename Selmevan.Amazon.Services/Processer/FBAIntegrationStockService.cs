/*
 * Builds a per-shop, per-SKU FBA stock snapshot and publishes stock figures derived from it.
 * AddFBAIntegrationStock takes shops whose pending report requests form complete pairs, merges
 * their stock report and inventory health report rows into FBAIntegrationStocks, replaces those
 * shops' old rows and marks their requests done, all in one transaction. SendFBAStockMQ and
 * SendFBAIssuedListMQ read the snapshot for shops not flagged disabled. They collapse each SKU to
 * a six-digit prefix or an ERP-mapped SKU, expand set SKUs into component quantities, and publish
 * results in batches of 500 through RabbitUtil. AddFBAIssuedList bulk-inserts SKUs not yet
 * recorded in FBAIssuedList.
 */
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.ERP;
using Selmevan.Amazon.Entity.ViewData;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Transactions;

namespace Selmevan.Amazon.Services.Processer
{
    public class FBAIntegrationStockService : BaseWebService
    {
        /// <summary>
        /// Reading, deleting, inserting and status updates share one database transaction, so a
        /// failure at any step rolls everything back and the request records stay pending for the
        /// next run.
        /// </summary>
        public void AddFBAIntegrationStock()
        {
            using (var tran = DbContext.Database.BeginTransaction())
            {
                try
                {
                    // GetFBAIntegrationStockList fills this list as an output, and the later
                    // delete and status queries reuse it, so both act on exactly the shops whose
                    // reports were merged.
                    var shopNames = new List<string>();
                    List<FBAIntegrationStock> fBAIntegrationStockList = GetFBAIntegrationStockList(shopNames);
                    List<string> skus = fBAIntegrationStockList.Select(s => s.Sku).Distinct().ToList();
                    //处理六位sku
                    Dictionary<string, string> baseSkuDic = CutoutSixCharacterBySkus(skus);
                    // Only SKUs found in the dictionary get TruncateSku; SKUs with neither a
                    // numeric six-character prefix nor an ERP mapping keep the property's default.
                    fBAIntegrationStockList.ForEach(t =>
                    {
                        if (baseSkuDic.ContainsKey(t.Sku))
                        {
                            t.TruncateSku = baseSkuDic[t.Sku];
                        }
                    });
                    // If shops qualified but had no report rows, the method returns without
                    // committing, so their request records remain Status false and are picked up
                    // again next time.
                    if (fBAIntegrationStockList.Count == 0)
                    {
                        return;
                    }

                    //获取本次开启的店铺
                    List<FBAIntegrationStock> oldFBAIntegrationStockList = DbContext.FBAIntegrationStocks.Where(w => shopNames.Contains(w.ShopName)).ToList();

                    // Only rows of the shops processed in this run are replaced; other shops'
                    // snapshot rows are left as they were.
                    DbContext.FBAIntegrationStocks.RemoveRange(oldFBAIntegrationStockList);
                    DbContext.FBAIntegrationStocks.AddRange(fBAIntegrationStockList);
                    // Every request record of these shop names is marked, regardless of its report
                    // type or Guid, not only the pairs that qualified the shop.
                    var fbaReportRequestRecords = DbContext.FBAReportRequestRecords.Where(x => shopNames.Contains(x.ShopName)).ToList();
                    foreach (var item in fbaReportRequestRecords)
                    {
                        item.Status = true;
                    }
                    // A single SaveChanges sends the delete, insert and status changes together,
                    // and the commit after it makes them visible at once.
                    DbContext.SaveChanges();
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    throw new Exception(ex.Message);
                }
            }
        }
        private List<FBAIntegrationStock> GetFBAIntegrationStockList(List<string> shopNames)
        {
            var fBAIntegrationStockList = new List<FBAIntegrationStock>(); //插入数据
            FBAIntegrationStock fBAIntegrationStock;
            //判断是否已处理
            var FBAReportRequestRecords = DbContext.FBAReportRequestRecords.AsEnumerable().Where(w => w.Status == false &&
            (w.FBAReportType == AppsettingsHelper.ReportType.FBAManageInventoryHealthReport
            || w.FBAReportType == AppsettingsHelper.ReportType.FBAManageInventory)).GroupBy(g => g.Guid).ToList();
            // The records above are filtered in memory after AsEnumerable, keeping unprocessed
            // requests of the two FBA report types grouped by Guid; with none, the caller receives
            // an empty list and shopNames stays empty.
            if (FBAReportRequestRecords.Count == 0)
                return new List<FBAIntegrationStock>();
            foreach (var fBAReportRequestRecord in FBAReportRequestRecords)
            {
                var fBAReportRequestRecordList = fBAReportRequestRecord.ToList();
                // A Guid group qualifies only with exactly two pending records, and its shop comes
                // from the first record; groups of one or three records are skipped. A shop can be
                // added twice, which the later Contains filters tolerate.
                if (fBAReportRequestRecordList.Count == 2)
                {
                    shopNames.Add(fBAReportRequestRecordList[0].ShopName);
                }
            }
            // Both reports are loaded only for the qualifying shops and projected to the columns
            // needed; null quantities become 0 below through GetValueOrDefault.
            var fBAStockReportList = DbContext.FBAStockReport.Where(w => shopNames.Contains(w.ShopName)).Select(s => new { s.ShopName, s.Sku, s.AfnFulfillableQuantity, s.AfnReservedQuantity, s.AfnInboundWorkingQuantity, s.AfnInboundShippedQuantity, s.AfnInboundReceivingQuantity }).ToList();
            var fBAInventoryHealthReportList = DbContext.FBAManageInventoryHealthReports.Where(w => shopNames.Contains(w.ShopName)).Select(s => new { s.ShopName, s.Sku, s.Available }).ToList();

            foreach (var fBAStockReport in fBAStockReportList)
            {
                // Rows merge on shop name plus case-insensitive SKU, and the first row's casing is
                // kept. For example, "ab12" with 3 fulfillable and "AB12" with 4 in one shop give
                // one entry "ab12" with 7.
                fBAIntegrationStock = fBAIntegrationStockList.Find(f => f.ShopName == fBAStockReport.ShopName && f.Sku.ToUpper() == fBAStockReport.Sku.ToUpper());
                if (fBAIntegrationStock == null)
                {
                    fBAIntegrationStock = new FBAIntegrationStock();
                    fBAIntegrationStock.ShopName = fBAStockReport.ShopName;
                    fBAIntegrationStock.Sku = fBAStockReport.Sku;
                    // SKUs present in the stock report are flagged on sale; health-report-only
                    // SKUs below get false.
                    fBAIntegrationStock.IsOnSale = true;
                    fBAIntegrationStock.AfnFulfillableQuantity = fBAStockReport.AfnFulfillableQuantity.GetValueOrDefault();
                    fBAIntegrationStock.AfnReservedQuantity = fBAStockReport.AfnReservedQuantity.GetValueOrDefault();
                    // Warehouse stock is fulfillable plus reserved, e.g. 5 + 2 = 7; transit stock
                    // is working plus shipped plus receiving inbound, e.g. 1 + 2 + 3 = 6.
                    fBAIntegrationStock.WarehouseStock = fBAIntegrationStock.AfnFulfillableQuantity + fBAIntegrationStock.AfnReservedQuantity;
                    fBAIntegrationStock.AfnInboundWorkingQuantity = fBAStockReport.AfnInboundWorkingQuantity.GetValueOrDefault();
                    fBAIntegrationStock.AfnInboundShippedQuantity = fBAStockReport.AfnInboundShippedQuantity.GetValueOrDefault();
                    fBAIntegrationStock.AfnInboundReceivingQuantity = fBAStockReport.AfnInboundReceivingQuantity.GetValueOrDefault();
                    fBAIntegrationStock.TransitStock = fBAIntegrationStock.AfnInboundWorkingQuantity + fBAIntegrationStock.AfnInboundShippedQuantity + fBAIntegrationStock.AfnInboundReceivingQuantity;
                    fBAIntegrationStockList.Add(fBAIntegrationStock);
                }
                else
                {
                    // Components accumulate first, and both totals are then recomputed from the
                    // new sums so they never drift from their parts.
                    fBAIntegrationStock.AfnFulfillableQuantity += fBAStockReport.AfnFulfillableQuantity.GetValueOrDefault();
                    fBAIntegrationStock.AfnReservedQuantity += fBAStockReport.AfnReservedQuantity.GetValueOrDefault();
                    fBAIntegrationStock.WarehouseStock = fBAIntegrationStock.AfnFulfillableQuantity + fBAIntegrationStock.AfnReservedQuantity;
                    fBAIntegrationStock.AfnInboundWorkingQuantity += fBAStockReport.AfnInboundWorkingQuantity.GetValueOrDefault();
                    fBAIntegrationStock.AfnInboundShippedQuantity += fBAStockReport.AfnInboundShippedQuantity.GetValueOrDefault();
                    fBAIntegrationStock.AfnInboundReceivingQuantity += fBAStockReport.AfnInboundReceivingQuantity.GetValueOrDefault();
                    fBAIntegrationStock.TransitStock = fBAIntegrationStock.AfnInboundWorkingQuantity + fBAIntegrationStock.AfnInboundShippedQuantity + fBAIntegrationStock.AfnInboundReceivingQuantity;
                }
            }

            // The health report only fills gaps: a SKU is used here only when the same shop has no
            // stock report row for it, compared case-insensitively.
            foreach (var fBAInventoryHealthReport in fBAInventoryHealthReportList)
            {
                var fBAStockReport = fBAStockReportList.Find(x => x.ShopName == fBAInventoryHealthReport.ShopName && x.Sku.ToUpper() == fBAInventoryHealthReport.Sku.ToUpper());
                if (fBAStockReport != null) continue;
                fBAIntegrationStock = fBAIntegrationStockList.Find(f => f.ShopName == fBAInventoryHealthReport.ShopName && f.Sku.ToUpper() == fBAInventoryHealthReport.Sku.ToUpper());
                if (fBAIntegrationStock == null)
                {
                    fBAIntegrationStock = new FBAIntegrationStock();
                    fBAIntegrationStock.ShopName = fBAInventoryHealthReport.ShopName;
                    fBAIntegrationStock.Sku = fBAInventoryHealthReport.Sku;
                    fBAIntegrationStock.IsOnSale = false;
                    // For these SKUs, warehouse stock is the summed Available quantity, and
                    // transit stock and the Afn fields keep their defaults.
                    fBAIntegrationStock.SellableQuantity = fBAInventoryHealthReport.Available.GetValueOrDefault();
                    fBAIntegrationStock.WarehouseStock = fBAIntegrationStock.SellableQuantity;
                    fBAIntegrationStockList.Add(fBAIntegrationStock);
                }
                else
                {
                    fBAIntegrationStock.SellableQuantity += fBAInventoryHealthReport.Available.GetValueOrDefault();
                    fBAIntegrationStock.WarehouseStock = fBAIntegrationStock.SellableQuantity;
                }
            }
            return fBAIntegrationStockList;
        }

        /// <summary>
        /// Maps each SKU to a base SKU. If its first six characters parse as an int, those six
        /// characters are used, e.g. "123456-BLK" gives "123456". int.TryParse also accepts a
        /// leading sign or surrounding white space there. Other SKUs go through the ERP Amazon MSKU
        /// mapping. Null or empty input returns an empty dictionary without any ERP query.
        /// </summary>
        private Dictionary<string, string> CutoutSixCharacterBySkus(List<string> mskus)
        {
            if (mskus == null || mskus.Count == 0) return new Dictionary<string, string>();
            var noSkuList = new List<string>(); //非数字不是6位的sku，客户可能自定义MSKU/SKU对应关系不是6位
            Dictionary<string, string> skuDic = new Dictionary<string, string>();
            foreach (var sku in mskus)
            {
                if (sku.Length < 6)
                {
                    noSkuList.Add(sku);
                    continue;
                }
                var skuString = sku.Substring(0, 6);
                if (int.TryParse(skuString, out int skuInt))
                {
                    // The guard keeps Add from throwing if the same SKU appears twice in the
                    // input.
                    if (!skuDic.ContainsKey(sku))
                    {
                        skuDic.Add(sku, skuString);
                    }
                }
                else
                {
                    noSkuList.Add(sku);
                }
            }
            // Distinct keeps the ERP query's Contains list and the loop below free of repeats.
            noSkuList = noSkuList.Distinct().ToList();
            //截取非6位和非数字的sku
            List<PlatformChannelSKU> platformChannelSKUList = ErpDbContext.PlatformChannelSkus.Where(w => w.Platform == "Amazon" && noSkuList.Contains(w.MSKU)).ToList();
            foreach (var noSku in noSkuList)
            {
                // The database filter decides which mappings load, and this match is then
                // case-insensitive; if several mappings match, the first one found wins.
                var platformChannelSKU = platformChannelSKUList.Find(x => x.MSKU.ToUpper() == noSku.ToUpper());
                // SKUs without a mapping, or with a mapping whose SKU is empty, get no dictionary
                // entry.
                if (platformChannelSKU == null || string.IsNullOrEmpty(platformChannelSKU.SKU)) continue;
                if (!skuDic.ContainsKey(noSku))
                {
                    skuDic.Add(noSku, platformChannelSKU.SKU);
                }
            }
            return skuDic;
        }

        /// <summary>
        /// 截取sku前6位
        /// </summary>
        private void GetSplitBaseSkuStockList(List<FBAStockViewData> fBAStockList, List<FBAStockViewData> fBAShippingStockList)
        {
            //查询停用的店铺名称
            var shopNameList = DbContext.AmazonShops.Where(w => w.IsEnable == false).Select(s => s.DisplayName).ToList();
            //查询启用店铺的FBA库存数据
            var fBAStockViewDataList = DbContext.FBAIntegrationStocks.Where(w => !shopNameList.Contains(w.ShopName)).Select(s => new FBAIntegrationStockViewData { Sku = s.Sku, WarehouseStock = s.WarehouseStock, TransitStock = s.TransitStock }).ToList();
            // The query above keeps rows of every shop not listed as disabled, including shop
            // names missing from AmazonShops. When no rows remain, both output lists stay empty
            // and the callers publish nothing.
            if (fBAStockViewDataList.Count == 0) return;
            //截取sku前6位
            fBAStockViewDataList = SubstringSKU(fBAStockViewDataList);
            // Both lists start empty here and are filled in place, so the caller's instances carry
            // the result.
            AssignmentFBAStockList(fBAStockViewDataList, fBAStockList, fBAShippingStockList);
        }

        /// <summary>
        /// 发送FBA库存消息至MQ
        /// </summary>
        public void SendFBAStockMQ()
        {
            //sku库存集合
            List<FBAStockViewData> fBAStockList = new List<FBAStockViewData>();
            //sku在途库存集合
            List<FBAStockViewData> fBAShippingStockList = new List<FBAStockViewData>();
            // AssignmentFBAStockList adds each SKU to both lists together, so the stock and
            // transit lists hold the same SKUs.
            GetSplitBaseSkuStockList(fBAStockList, fBAShippingStockList);

            //分批发送
            #region sku库存
            int skuNum = 500;
            // Ceiling division gives the batch count. For example, 1201 entries give 1201 / 500 =
            // 2 with remainder 201, so max is 3; 0 entries give no messages.
            int count = fBAStockList.Count();
            int max = count / skuNum;
            if (count % skuNum > 0)
            {
                max++;
            }
            RabbitUtil rabbitUtil = new RabbitUtil();
            for (int i = 1; i <= max; i++)
            {
                // Batch i covers entries 500·(i−1) to 500·i−1; the lazy Take is enumerated when
                // the serializer writes the JSON array.
                var list = fBAStockList.Skip(skuNum * (i - 1)).Take(skuNum);
                rabbitUtil.publishMsg(AppsettingsHelper.QueueNameConfig.FBASTOCK, Newtonsoft.Json.JsonConvert.SerializeObject(list), "stock");
            }
            #endregion

            #region sku在途库存
            // The transit list is batched the same way and goes to its own queue.
            count = fBAShippingStockList.Count();
            max = count / skuNum;
            if (count % skuNum > 0)
            {
                max++;
            }
            for (int i = 1; i <= max; i++)
            {
                var list = fBAShippingStockList.Skip(skuNum * (i - 1)).Take(skuNum);
                rabbitUtil.publishMsg(AppsettingsHelper.QueueNameConfig.FBASHIPPINGSTOCK, Newtonsoft.Json.JsonConvert.SerializeObject(list), "stock");
            }
            #endregion
        }

        /// <summary>
        /// 截取sku前6位
        /// </summary>
        private List<FBAIntegrationStockViewData> SubstringSKU(List<FBAIntegrationStockViewData> list)
        {
            // Rows that share a numeric six-character prefix are summed into one entry. For
            // example, "123456-A" with 3/1 and "123456-B" with 2/0 give "123456" with warehouse 5
            // and transit 1.
            List<FBAIntegrationStockViewData> subList = new List<FBAIntegrationStockViewData>();
            var noSkuList = new List<string>();
            foreach (var item in list)
            {
                if (item.Sku.Length < 6)
                {
                    noSkuList.Add(item.Sku);
                    continue;
                }
                var skuString = item.Sku.Substring(0, 6);
                if (int.TryParse(skuString, out int skuInt))
                {
                    // The lookup compares exactly with the prefix, and numeric prefixes have no
                    // casing, so equal prefixes always merge.
                    var fBAIntegrationStockViewData = subList.Find(x => x.Sku == skuString);
                    if (fBAIntegrationStockViewData == null)
                    {
                        subList.Add(new FBAIntegrationStockViewData
                        {
                            Sku = skuString,
                            WarehouseStock = item.WarehouseStock,
                            TransitStock = item.TransitStock,
                        });
                    }
                    else
                    {
                        fBAIntegrationStockViewData.WarehouseStock += item.WarehouseStock;
                        fBAIntegrationStockViewData.TransitStock += item.TransitStock;
                    }
                }
                else
                {
                    noSkuList.Add(item.Sku);
                }
            }
            // Each non-numeric SKU appears once here, so its rows are summed only once below.
            noSkuList = noSkuList.Distinct().ToList();
            List<PlatformChannelSKU> platformChannelSKUList = ErpDbContext.PlatformChannelSkus.Where(w => w.Platform == "Amazon" && noSkuList.Contains(w.MSKU)).ToList();
            foreach (var noSku in noSkuList)
            {
                // ERP mappings are matched case-insensitively; SKUs that have no mapping, or map
                // to an empty SKU, are left out of the returned list and are not published.
                var platformChannelSKU = platformChannelSKUList.Find(x => x.MSKU.ToUpper() == noSku.ToUpper());
                if (platformChannelSKU == null || string.IsNullOrEmpty(platformChannelSKU.SKU)) continue;
                // All snapshot rows carrying this exact SKU are summed, since one SKU can appear
                // once per shop.
                var fBAStockViewDataList = list.FindAll(x => x.Sku == noSku);
                // A mapped SKU equal to an existing six-digit prefix entry adds into that entry
                // instead of creating a second one.
                var subFBAIntegrationStockViewData = subList.Find(x => x.Sku == platformChannelSKU.SKU);
                if (subFBAIntegrationStockViewData == null)
                {
                    subList.Add(new FBAIntegrationStockViewData
                    {
                        Sku = platformChannelSKU.SKU,
                        WarehouseStock = fBAStockViewDataList.Sum(s => s.WarehouseStock),
                        TransitStock = fBAStockViewDataList.Sum(s => s.TransitStock),
                    });
                }
                else
                {
                    subFBAIntegrationStockViewData.WarehouseStock += fBAStockViewDataList.Sum(s => s.WarehouseStock);
                    subFBAIntegrationStockViewData.TransitStock += fBAStockViewDataList.Sum(s => s.TransitStock);
                }
            }
            return subList;
        }

        /// <summary>
        /// 赋值FBA库存
        /// </summary>
        private void AssignmentFBAStockList(List<FBAIntegrationStockViewData> fBAIntegrationStockList, List<FBAStockViewData> fBAStockList, List<FBAStockViewData> fBAShippingStockList)
        {
            using AppsettingsHelper.RedisHelperNew redisHelperNew = new AppsettingsHelper.RedisHelperNew(1);
            //获取sku的套装组和单品
            var skuList = fBAIntegrationStockList.Select(s => s.Sku).ToList();
            // Cached relation details are fetched in one batch call keyed by base SKU; SKUs
            // without a cache entry count as plain SKUs.
            Dictionary<string, List<SkuRelationDetail>> skuRelationDetailDic = redisHelperNew.BatchGet<List<SkuRelationDetail>>(skuList);
            foreach (FBAIntegrationStockViewData fBAIntegrationStock in fBAIntegrationStockList)
            {
                // The first detail's warehouse_id alone decides whether the SKU is expanded into
                // components.
                if (skuRelationDetailDic.ContainsKey(fBAIntegrationStock.Sku) && skuRelationDetailDic[fBAIntegrationStock.Sku][0].warehouse_id == 0)
                {
                    // Each component gets the set's stock times its quantity. For example, a set
                    // with warehouse 4 and transit 2 and components A×2 and B×1 adds 8/4 to A and
                    // 4/2 to B.
                    foreach (var detail in skuRelationDetailDic[fBAIntegrationStock.Sku])
                    {
                        var fBAStock = fBAStockList.Find(x => x.Sku == detail.Pcr_product_sku);
                        if (fBAStock != null)
                        {
                            fBAStock.StockNum += fBAIntegrationStock.WarehouseStock * detail.Pcr_quantity;
                        }
                        else
                        {
                            fBAStockList.Add(new FBAStockViewData
                            {
                                Sku = detail.Pcr_product_sku,
                                StockNum = fBAIntegrationStock.WarehouseStock * detail.Pcr_quantity
                            });
                        }
                        var fBAShippingStock = fBAShippingStockList.Find(x => x.Sku == detail.Pcr_product_sku);
                        if (fBAShippingStock != null)
                        {
                            fBAShippingStock.StockNum += fBAIntegrationStock.TransitStock * detail.Pcr_quantity;
                        }
                        else
                        {
                            fBAShippingStockList.Add(new FBAStockViewData
                            {
                                Sku = detail.Pcr_product_sku,
                                StockNum = fBAIntegrationStock.TransitStock * detail.Pcr_quantity
                            });
                        }
                    }
                }
                else
                {
                    // A plain SKU adds its own figures; it merges with a component entry of the
                    // same code, so sets and single items sum into one total.
                    var fBAStock = fBAStockList.Find(x => x.Sku == fBAIntegrationStock.Sku);
                    if (fBAStock != null)
                    {
                        fBAStock.StockNum += fBAIntegrationStock.WarehouseStock;
                    }
                    else
                    {
                        fBAStockList.Add(new FBAStockViewData
                        {
                            Sku = fBAIntegrationStock.Sku,
                            StockNum = fBAIntegrationStock.WarehouseStock
                        });
                    }
                    var fBAShippingStock = fBAShippingStockList.Find(x => x.Sku == fBAIntegrationStock.Sku);
                    if (fBAShippingStock != null)
                    {
                        fBAShippingStock.StockNum += fBAIntegrationStock.TransitStock;
                    }
                    else
                    {
                        fBAShippingStockList.Add(new FBAStockViewData
                        {
                            Sku = fBAIntegrationStock.Sku,
                            StockNum = fBAIntegrationStock.TransitStock
                        });
                    }
                }
            }
        }
        /// <summary>
        /// Runs the same aggregation as SendFBAStockMQ but publishes only SKU codes, as JSON string
        /// arrays of up to 500 each.
        /// </summary>
        public void SendFBAIssuedListMQ()
        {
            //sku库存集合
            List<FBAStockViewData> fBAStockList = new List<FBAStockViewData>();
            //sku在途库存集合
            List<FBAStockViewData> fBAShippingStockList = new List<FBAStockViewData>();
            GetSplitBaseSkuStockList(fBAStockList, fBAShippingStockList);
            // The stock and transit lists are combined and de-duplicated, so each SKU is sent
            // once.
            List<string> skus = fBAStockList.Select(s => s.Sku).Distinct().ToList();
            skus.AddRange(fBAShippingStockList.Select(s => s.Sku).Distinct().ToList());
            skus = skus.Distinct().ToList();
            //分批发送
            int skuNum = 500;
            // Uses the same ceiling-division batching as SendFBAStockMQ; 0 SKUs give no messages.
            int count = skus.Count();
            int max = count / skuNum;
            if (count % skuNum > 0)
            {
                max++;
            }
            RabbitUtil rabbitUtil = new RabbitUtil();
            for (int i = 1; i <= max; i++)
            {
                var list = skus.Skip(skuNum * (i - 1)).Take(skuNum).ToList();
                rabbitUtil.publishMsg(AppsettingsHelper.QueueNameConfig.FBAIssuedList, Newtonsoft.Json.JsonConvert.SerializeObject(list), "/");
            }
        }
        public void AddFBAIssuedList(List<string> skus)
        {
            // De-duplicating first ensures each SKU is considered once per call.
            skus = skus.Distinct().ToList(); ;
            //获取登录用户名
            var user = ErpDbContext.ErpUsers.Where(w => w.WorkNumber == "0001").FirstOrDefault();
            // Without an ERP user having that work number, nothing is inserted and the call
            // returns silently.
            if (user == null) return;
            //数据库中的Sku
            var oldFbaSkus = DbContext.FBAIssuedLists.Select(s => s.Sku).ToList();
            // One timestamp is shared by every row inserted in this call.
            var date = DateTime.Now;
            List<FBAIssuedList> list = new List<FBAIssuedList>();
            foreach (var sku in skus)
            {
                var fBAIssuedList = new FBAIssuedList();
                if (!oldFbaSkus.Contains(sku))
                {
                    var listItem = list.Find(f => f.Sku == sku);
                    if (listItem == null)
                    {
                        fBAIssuedList.Sku = sku;
                        fBAIssuedList.CreateUser = user.LoginName;
                        fBAIssuedList.CreateTime = date;
                        list.Add(fBAIssuedList);
                    }
                }
            }
            // The bulk copy runs outside any transaction, and it sends nothing new when every SKU
            // already exists.
            Common.SqlConnectionExtension.BulkCopy(AppsettingsHelper.AmazonConfig.AmazonSqlConStr, "FBAIssuedList", list);
        }
    }
}
