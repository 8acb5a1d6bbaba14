/*
 * Loads and clears Amazon report rows per shop. Each report type has an Add method that
 * bulk-copies a list into the table named after the entity plus s. Each also has a Delete method
 * that removes that shop's rows with a parameterised raw DELETE inside a transaction on the
 * inherited DbContext. Delete failures roll back and rethrow a new Exception carrying only the
 * original message.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using NLog;
using Selmevan.Amazon.Database.Processer;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.Report;
using Selmevan.Amazon.Services.Processer.Common;

namespace Selmevan.Amazon.Services.Processer
{
    /// <summary>
    /// Amazon 报表
    /// </summary>
    public class ReportService : BaseWebService
    {

        /// <summary>
        /// 批量添加FBA配送费预估报告
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool AddFBAFeePreviewReport(List<FBAFeePreviewReport> list)
        {
            // An empty list returns false without touching the database. Otherwise the result is
            // whatever the BulkCopy helper returns for the configured connection string and the
            // FBAFeePreviewReports table.
            if (list.Count == 0)
                return false;
            return AppsettingsHelper.AmazonConfig.AmazonSqlConStr.BulkCopy(nameof(FBAFeePreviewReport) + "s", list);
        }

        /// <summary>
        /// 批量删除FBA配送费预估报告
        /// </summary>
        /// <param name="shopID"></param>
        /// <returns></returns>
        public bool DeleteFBAFeePreviewReport(int shopID)
        {
            // Shop ids of zero or below return false before any SQL runs.
            if (shopID <= 0)
                return false;
            try
            {
                // The transaction is begun on the context's Database facade, so CommitTransaction
                // and RollbackTransaction act on this same transaction.
                DbContext.Database.BeginTransaction();
                DbContext.Database.ExecuteSqlRaw($@"Delete {nameof(FBAFeePreviewReport) + "s"} where ShopID = @ShopID", new SqlParameter("@ShopID", shopID));
                DbContext.Database.CommitTransaction();
                return true;
            }
            catch (Exception ex)
            {
                DbContext.Database.RollbackTransaction();
                // The new Exception keeps only the message, not the original exception type or
                // stack trace.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 批量添加AllListings报告
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool AddAllListingsReport(List<AllListingsRepost> list)
        {
            if (list.Count == 0)
                return false;
            return AppsettingsHelper.AmazonConfig.AmazonSqlConStr.BulkCopy(nameof(AllListingsRepost) + "s", list);
        }

        /// <summary>
        /// 批量删除AllListings报告
        /// </summary>
        /// <param name="shopID"></param>
        /// <returns></returns>
        public bool DeleteAllListingsReport(int shopID)
        {
            // Same guard, transaction and rethrow pattern as DeleteFBAFeePreviewReport, applied to
            // the AllListingsReposts table.
            if (shopID <= 0)
                return false;
            try
            {
                DbContext.Database.BeginTransaction();
                DbContext.Database.ExecuteSqlRaw($@"Delete {nameof(AllListingsRepost) + "s"} where ShopID = @ShopID", new SqlParameter("@ShopID", shopID));
                DbContext.Database.CommitTransaction();
                return true;
            }
            catch (Exception ex)
            {
                DbContext.Database.RollbackTransaction();
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 批量添加库存调仓记录报告
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool AddInventoryLedgerReport(List<InventoryLedgerReport> list)
        {
            // As with the other Add methods, an empty list returns false and nothing is written.
            if (list.Count == 0)
                return false;
            return AppsettingsHelper.AmazonConfig.AmazonSqlConStr.BulkCopy(nameof(InventoryLedgerReport) + "s", list);
        }

        /// <summary>
        /// 批量删除库存调仓记录报告
        /// </summary>
        /// <param name="shopID"></param>
        /// <returns></returns>
        public bool DeleteInventoryLedgerReport(int shopID)
        {
            if (shopID <= 0)
                return false;
            try
            {
                // Deletes only the previous calendar month's rows for the shop. The window runs
                // from the first day of last month up to, but not including, the first day of this
                // month, so in January it covers the previous December.
                DateTime dt = System.DateTime.Today;
                DateTime FirstDateMonth = new DateTime(dt.Year, dt.Month, 1).AddMonths(-1);
                DateTime lastDateMonth = FirstDateMonth.AddMonths(1);
                DbContext.Database.BeginTransaction();
                // Using < @EndDate keeps rows created on the current month's first day and later.
                DbContext.Database.ExecuteSqlRaw($@"Delete {nameof(InventoryLedgerReport) + "s"} where ShopID = @ShopID and CreateDate >= @StartDate and CreateDate < @EndDate", new SqlParameter("@ShopID", shopID), new SqlParameter("@StartDate", FirstDateMonth), new SqlParameter("@EndDate", lastDateMonth));
                DbContext.Database.CommitTransaction();
                return true;
            }
            catch (Exception ex)
            {
                DbContext.Database.RollbackTransaction();
                throw new Exception(ex.Message);
            }
        }




    }
}
