/*
 * Stores Amazon settlement reports and reads shop credentials. AddList turns parsed report rows
 * into one SettlementReport header and SettlementReportInfo detail rows. It saves the header
 * through EF Core on the inherited DbContext and the details by SqlBulkCopy over a separate
 * connection. Delete removes header rows by ReportId. The shop queries either join shops with
 * marketplaces and endpoints for enabled shops, or pick shops whose access token is close to
 * expiry.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using NLog;
using Selmevan.Amazon.Database.Processer;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Services.Processer.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Selmevan.Amazon.Services.Processer
{
    /// <summary>
    /// 结算报告处理基础类
    /// </summary>
    public class SettlementReportService : BaseWebService
    {
        private NLog.ILogger logger = NLog.LogManager.GetLogger("SettlementReportService");
        public SettlementReportService() : base() { }

        /// <summary>
        /// 批量添加结算报告
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool AddList(List<SettlementReportV2ViewData> list, int shopID, string reportId, string serverName)
        {
            // rowNumber only moves from 1 to 2, so the first item alone becomes the header and
            // every later item a detail row. A list of three items gives one header and up to two
            // details; an empty list gives neither.
            int rowNumber = 1;
            List<SettlementReport> reportList = new List<SettlementReport>();
            List<SettlementReportInfo> reportInfoList = new List<SettlementReportInfo>();
            foreach (SettlementReportV2ViewData item in list)
            {
                if (rowNumber == 1)
                {
                    SettlementReport settlement = new SettlementReport();
                    settlement.ShopID = shopID;
                    settlement.CreateDate = DateTime.Now;
                    settlement.ReportId = reportId;
                    settlement.SettlementId = item.SettlementId;
                    settlement.SettlementStartDate = item.SettlementStartDate;
                    settlement.SettlementEndDate = item.SettlementEndDate;
                    settlement.DepositDate = item.DepositDate;
                    settlement.TotalAmount = item.TotalAmount;
                    settlement.Currency = item.Currency;
                    settlement.ServerName = serverName;
                    reportList.Add(settlement);
                    rowNumber++;
                }
                else
                {
                    // Items whose TransactionType is longer than 50 characters are dropped. This
                    // loop runs before the try block, so any exception thrown while mapping
                    // reaches the caller instead of returning false.
                    if (item.TransactionType.Length > 50)
                        continue;
                    SettlementReportInfo reportInfo = new SettlementReportInfo();
                    reportInfo.SettlementId = item.SettlementId;
                    reportInfo.TransactionType = item.TransactionType;
                    reportInfo.OrderId = item.OrderId;
                    reportInfo.MerchantOrderId = item.MerchantOrderId;
                    reportInfo.AdjustmentId = item.AdjustmentId;
                    reportInfo.ShipmentId = item.ShipmentId;
                    reportInfo.MarketplaceName = item.MarketplaceName;
                    reportInfo.ShipmentFeeType = item.ShipmentFeeType;
                    reportInfo.ShipmentFeeAmount = item.ShipmentFeeAmount;
                    reportInfo.OrderFeeType = item.OrderFeeType;
                    reportInfo.OrderFeeAmount = item.OrderFeeAmount;
                    reportInfo.FulfillmentId = item.FulfillmentId;
                    reportInfo.PostedDate = item.PostedDate;
                    reportInfo.OrderItemCode = item.OrderItemCode;
                    reportInfo.MerchantOrderItemId = item.MerchantOrderItemId;
                    reportInfo.MerchantAdjustmentItemId = item.MerchantAdjustmentItemId;
                    reportInfo.Sku = item.Sku;
                    reportInfo.QuantityPurchased = item.QuantityPurchased;
                    reportInfo.PriceType = item.PriceType;
                    //USD1.52
                    string priceAmountText = item.PriceAmount.Replace("USD", "").Replace("RMB", "");
                    // After the currency prefix is stripped, the rest is parsed with the current
                    // culture, so USD12.50 becomes 12.50. An empty remainder gives 0, and any
                    // other leftover letters make Convert.ToDecimal throw.
                    reportInfo.PriceAmount = string.IsNullOrEmpty(priceAmountText) ? 0 : Convert.ToDecimal(priceAmountText);
                    reportInfo.ItemRelatedFeeType = item.ItemRelatedFeeType;
                    //RMB698.56
                    string itemRelatedFeeAmountText = item.ItemRelatedFeeAmount.Replace("USD", "").Replace("RMB", "");
                    reportInfo.ItemRelatedFeeAmount = string.IsNullOrEmpty(itemRelatedFeeAmountText) ? 0 : Convert.ToDecimal(itemRelatedFeeAmountText);
                    reportInfo.MiscFeeAmount = item.MiscFeeAmount;
                    reportInfo.OtherFeeAmount = item.OtherFeeAmount;
                    reportInfo.OtherFeeReasonDescription = item.OtherFeeReasonDescription;
                    reportInfo.PromotionId = item.PromotionId;
                    reportInfo.PromotionType = item.PromotionType;
                    reportInfo.PromotionAmount = item.PromotionAmount;
                    reportInfo.DirectPaymentType = item.DirectPaymentType;
                    reportInfo.DirectPaymentAmount = item.DirectPaymentAmount;
                    reportInfo.OtherAmount = item.OtherAmount;
                    reportInfoList.Add(reportInfo);
                }
            }

            // Header and details are saved under two separate transactions: this EF Core one on
            // DbContext, and a SqlTransaction on a new SqlConnection. The bulk copy commits first,
            // so rolling back this outer transaction afterwards does not undo detail rows that
            // were already committed.
            using (var transaction = DbContext.Database.BeginTransaction())
            {
                try
                {
                    DbContext.SettlementReport.AddRange(reportList);
                    DbContext.SaveChanges();

                    // 批量保存
                    using (SqlConnection con = new SqlConnection(AppsettingsHelper.AmazonConfig.AmazonSqlConStr))
                    {
                        con.Open();
                        SqlTransaction sqlTransaction = con.BeginTransaction();
                        try
                        {
                            //批量操作
                            using (SqlBulkCopy sqlbulkcopy = new SqlBulkCopy(con, SqlBulkCopyOptions.Default, sqlTransaction))
                            {
                                //批量处理数据主要是这个批处理数量
                                sqlbulkcopy.BatchSize = 10000;
                                // The destination table is named SettlementReportInfo, without the
                                // trailing s used by the tables in ReportService.
                                sqlbulkcopy.DestinationTableName = nameof(SettlementReportInfo);
                                // Columns are mapped by name, so every column that
                                // ToSqlBulkCopyDataTable puts in the DataTable must exist under
                                // the same name in the target table.
                                DataTable dt = reportInfoList.ToSqlBulkCopyDataTable(con, nameof(SettlementReportInfo));

                                foreach (DataColumn column in dt.Columns)
                                    sqlbulkcopy.ColumnMappings.Add(column.ColumnName, column.ColumnName);

                                sqlbulkcopy.WriteToServer(dt);
                                sqlTransaction.Commit();
                            }
                        }
                        catch (Exception ex)
                        {
                            sqlTransaction.Rollback();
                            // Rethrowing passes the failure to the outer catch, which logs it and
                            // rolls back the EF Core transaction.
                            throw new Exception(ex.Message);
                        }
                    }

                    transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    // Save failures are logged at Info level and reported as false rather than
                    // thrown.
                    logger.Info(ex.Message);
                    transaction.Rollback();
                    return false;
                }
            }
        }

        /// <summary>
        /// Deletes only SettlementReport rows with this ReportId. Returns false for a null or empty
        /// id, or when any exception occurs, which is swallowed after the rollback.
        /// </summary>
        public bool Delete(string reportId)
        {
            if (string.IsNullOrEmpty(reportId))
                return false;
            try
            {
                DbContext.Database.BeginTransaction();
                DbContext.Database.ExecuteSqlRaw($@"Delete {nameof(SettlementReport)} where ReportId = @ReportId", new SqlParameter("@ReportId", reportId));
                DbContext.Database.CommitTransaction();
                return true;
            }
            catch (Exception)
            {

                DbContext.Database.RollbackTransaction();
                return false;
            }
        }



        /// <summary>
        /// 获取10分钟内过期的亚马逊信息
        /// </summary>
        /// <returns></returns>
        public List<AmazonShop> GetTimeoutAmazonShop()
        {
            // Matches enabled shops whose token expires within the next ten minutes, including
            // tokens that have already expired.
            return DbContext.AmazonShops.Where(p => p.AccessTokenExpiresData <= DateTime.Now.AddMinutes(10) && p.IsEnable == true).ToList();
        }

        /// <summary>
        /// 店铺授权站点信息: one row per enabled shop and authorised marketplace, with the shop's
        /// endpoint url and AWS region.
        /// </summary>
        public IEnumerable<AmazonShopItem> GetAmazonShopsInfo()
        {
            // Inner joins leave out shops that have no marketplace or endpoint row, and a shop
            // with N authorised marketplaces yields N rows. The query is deferred and runs against
            // the shared DbContext each time it is enumerated.
            return from shop in DbContext.AmazonShops
                   join shopMarketplace in DbContext.ShopMarketplaces on shop.ShopId equals shopMarketplace.ShopId
                   join marketplace in DbContext.AmazonMarketplaces on shopMarketplace.MarketplaceId equals marketplace.Id
                   join endpoint in DbContext.AmazonEndpoints on shop.EndpointId equals endpoint.EndpointId
                   where shop.IsEnable
                   select new AmazonShopItem
                   {
                       shopId = shop.ShopId,
                       region = endpoint.AWSArea,
                       url = endpoint.EndpointUrl,
                       shopName = shop.ShopName,
                       sellerID = shop.SellerID,
                       marketplaceId = marketplace.MarketplaceId,
                       refreshToken = shop.RefreshToken
                   };
        }

        /// <summary>
        /// 单个店铺的授权站点信息
        /// </summary>
        public IEnumerable<AmazonShopItem> GetAmazonShopInfo(string shopName)
        {
            // The declared return type is IEnumerable, so this Where is LINQ to Objects: every
            // enabled shop row is fetched first, then filtered by name in memory.
            return GetAmazonShopsInfo().Where(x => x.shopName == shopName);
        }

        /// <summary>
        /// Saves whatever is pending on the shared DbContext, the same context that
        /// GetTimeoutAmazonShop and the other queries here read from.
        /// </summary>
        public void SaveChanges()
        {
            DbContext.SaveChanges();
        }

    }
}
