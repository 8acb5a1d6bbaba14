/*
 * Writes and clears per-shop FBA inventory report tables. Most Add methods hand the list to
 * SqlConnectionExtension.BulkCopy with the configured connection string. The matching Delete
 * methods remove a shop's rows with a parameterized raw DELETE inside a context transaction. The
 * fee preview, excess inventory and inventory health Add methods do no delete of their own, so
 * replacing a shop's rows takes the Delete first. AddFBAManageInventory deletes and reloads in one
 * call, AddFBAManageInventoryHealthReport merges incoming rows with stored ones, and
 * DeleteInvalidStock purges data for disabled shops and old health rows.
 */
using AppsettingsHelper;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using NLog;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.Report.FBA;
using Selmevan.Amazon.Entity.ViewData;
using Selmevan.Amazon.Services.Processer.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Selmevan.Amazon.Services.Processer
{
    public class FBAStockService : BaseWebService
    {
        ILogger logger = LogManager.GetLogger("FBAStockService");

        /// <summary>
        /// Replaces a shop's FBAStocks rows by deleting every row for shopId and then bulk-copying
        /// the list into the same table. The delete runs on the context, while the copy receives
        /// the connection string instead of the context.
        /// </summary>
        public void AddFBAManageInventory(List<FBAManageInventory> list, int shopId)
        {
            // Returning early on an empty list leaves the shop's existing rows in place instead of
            // clearing them.
            if (list.Count == 0)
                return;

            try
            {
                var sqldb = new SqlParameter[]
                {
                    new SqlParameter("@ShopID", shopId)
                };
                DbContext.Database.ExecuteSqlRaw("Delete FBAStocks where ShopID = @ShopID", sqldb);

                SqlConnectionExtension.BulkCopy<FBAManageInventory>(AmazonConfig.AmazonSqlConStr, "FBAStocks", list);
            }
            catch (Exception ex)
            {
                // Callers get a plain Exception that holds only the message; the original
                // exception type is not carried over.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// A shopID of zero or less returns false without touching the database. Otherwise the
        /// method deletes that shop's FBAStocks rows in a transaction and returns true, or rolls
        /// back and rethrows.
        /// </summary>
        public bool DeleteFBAManageInventory(int shopID)
        {
            if (shopID <= 0)
                return false;

            try
            {
                DbContext.Database.BeginTransaction();
                var sqldb = new SqlParameter[]
                {
                  new SqlParameter("@ShopID",shopID)
                };
                DbContext.Database.ExecuteSqlRaw("Delete FBAStocks where ShopID = @ShopID", sqldb);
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
        /// Returns only ShopID, Sku and InvalidStock for the shop's FBAStockReport rows; a
        /// non-positive shopId gives an empty list without a query.
        /// </summary>
        public List<FBAStockReportBaseViewData> GetFBAStockReportBaseDateList(int shopId)
        {
            if (shopId <= 0)
            {
                return new List<FBAStockReportBaseViewData>();
            }

            return DbContext.FBAStockReport.Where(x => x.ShopID == shopId).Select(x =>
            new FBAStockReportBaseViewData
            {
                ShopID = x.ShopID,
                Sku = x.Sku,
                InvalidStock = x.InvalidStock,
            }).ToList();

        }

        /// <summary>
        /// Refreshes a shop's health-report rows by deleting and reinserting them. Stored rows
        /// whose Sku, Fnsku and Asin match an incoming row are removed, and every incoming row is
        /// bulk-inserted. Stored rows missing from the input and created more than a day ago are
        /// kept, but with their stock figures zeroed.
        /// </summary>
        public void AddFBAManageInventoryHealthReport(List<FBAManageInventoryHealthReport> addList, int shopId)
        {
            if (addList.Count == 0 || shopId <= 0)
            {
                return;
            }

            try
            {
                var updateList = new List<FBAManageInventoryHealthReport>();
                var addFBAList = new List<FBAManageInventoryHealthReport>();
                // All stored rows for the shop are loaded and tracked, and matching is done in
                // memory with List.Find.
                var dbList = DbContext.FBAManageInventoryHealthReports.Where(w => w.ShopID == shopId).ToList();

                foreach (var add_item in addList)
                {
                    // Find returns the first match only, so a key stored twice has just one of its
                    // copies removed.
                    var dbmodel = dbList.Find(f => f.Sku == add_item.Sku && f.Fnsku == add_item.Fnsku && f.Asin == add_item.Asin);
                    if (dbmodel != null)
                    {
                        updateList.Add(dbmodel);
                        // Both branches add the incoming item; the branch only decides whether the
                        // stored row is queued for removal.
                        addFBAList.Add(add_item);
                    }
                    else
                    {
                        addFBAList.Add(add_item);
                    }
                }

                foreach (var item in dbList)
                {
                    // The cutoff is local time minus one day. At 12:00, a row created 25 hours
                    // earlier qualifies and one created 23 hours earlier does not.
                    DateTime dateTime = DateTime.Now.AddDays(-1);
                    var localItem = addList.Find(f => f.Sku == item.Sku && f.Fnsku == item.Fnsku && f.Asin == item.Asin);
                    // These rows are tracked entities, so the zeroed Available and age-bucket
                    // values are written by the SaveChanges below.
                    if (localItem == null && item.CreateDate < dateTime)
                    {
                        item.Available = 0;
                        item.InvAge0To90Days = 0;
                        item.InvAge91To180Days = 0;
                        item.InvAge181To270Days = 0;
                        item.InvAge271To365Days = 0;
                        item.InvAge366To455Days = 0;
                        item.InvAge456PlusDays = 0;
                        item.InvAge0To30Days = 0;
                        item.InvAge31To60Days = 0;
                        item.InvAge61To90Days = 0;
                        item.InvAge181To330Days = 0;
                        item.InvAge331To365Days = 0;
                    }
                }
                // Removing matched rows before the insert keeps the reinserted copies from
                // duplicating them. This save commits on its own, outside the bulk-copy
                // transaction.
                DbContext.FBAManageInventoryHealthReports.RemoveRange(updateList);
                DbContext.SaveChanges();

                // The bulk insert uses a separate connection with its own transaction, which is
                // committed only after WriteToServer returns.
                using (var sqlCon = new SqlConnection(AmazonConfig.AmazonSqlConStr))
                {
                    sqlCon.Open();
                    var trans = sqlCon.BeginTransaction();
                    try
                    {
                        using (SqlBulkCopy bulkCopy = new SqlBulkCopy(sqlCon, SqlBulkCopyOptions.Default, trans))
                        {
                            // Rows are sent 10,000 at a time; for example, 25,000 rows go in three
                            // batches within the one transaction.
                            bulkCopy.BatchSize = 10000;
                            bulkCopy.DestinationTableName = "FBAManageInventoryHealthReports";
                            // Every column of the produced DataTable is mapped to a destination
                            // column of the same name, so each column name must exist in the
                            // target table.
                            DataTable etlDataTable = addFBAList.ToSqlBulkCopyDataTable(sqlCon, "FBAManageInventoryHealthReports");
                            foreach (DataColumn dc in etlDataTable.Columns)
                                bulkCopy.ColumnMappings.Add(dc.ColumnName, dc.ColumnName);
                            bulkCopy.WriteToServer(etlDataTable);
                            trans.Commit();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The rollback discards any batches already written in this transaction
                        // before the error is rethrown.
                        trans.Rollback();
                        throw new Exception(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the rollback path above are wrapped once more, again keeping only
                // the message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same guard, transaction and rethrow pattern as DeleteFBAManageInventory, applied to
        /// FBAManageInventoryHealthReports.
        /// </summary>
        public bool DeleteFBAManageInventoryHealthReport(int shopID)
        {
            if (shopID <= 0)
                return false;

            try
            {
                DbContext.Database.BeginTransaction();
                var sqldb = new SqlParameter[]
                {
                  new SqlParameter("@ShopID",shopID)
                };
                DbContext.Database.ExecuteSqlRaw("Delete FBAManageInventoryHealthReports where ShopID = @ShopID", sqldb);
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
        /// 添加FBA费用报告
        /// </summary>
        /// <param name="list"></param>
        public bool AddFBAFeePreviewReport(List<FBAFeePreviewReport> list)
        {
            // No shopId is taken here, so the rows must carry their own ShopID for
            // DeleteFBAFeePreviewReport to find them later.
            if (list.Count == 0)
                return false;

            return SqlConnectionExtension.BulkCopy<FBAFeePreviewReport>(AmazonConfig.AmazonSqlConStr, "FBAFeePreviewReports", list);
        }

        /// <summary>
        /// 删除 FBAFeePreviewReports
        /// </summary>
        /// <returns></returns>
        public bool DeleteFBAFeePreviewReport(int shopID)
        {
            // A non-positive ID returns false; a failed delete is rolled back and the error is
            // rethrown as a plain Exception.
            if (shopID <= 0)
                return false;
            try
            {
                DbContext.Database.BeginTransaction();
                var sqldb = new SqlParameter[]
                {
                  new SqlParameter("@ShopID",shopID)
                };
                DbContext.Database.ExecuteSqlRaw("Delete FBAFeePreviewReports where ShopID = @ShopID", sqldb);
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
        /// 添加FBA冗余库存
        /// </summary>
        /// <param name="list"></param>
        public bool AddFBAManageExcessInventory(List<FBAManageExcessInventory> list)
        {
            // An empty list returns false; otherwise the method returns whatever BulkCopy reports.
            if (list.Count == 0)
                return false;

            return SqlConnectionExtension.BulkCopy<FBAManageExcessInventory>(AmazonConfig.AmazonSqlConStr, "FBAManageExcessInventorys", list);
        }

        /// <summary>
        /// 删除 FBAManageExcessInventorys
        /// </summary>
        /// <returns></returns>
        public bool DeleteFBAManageExcessInventory(int shopID)
        {
            // Removes only this shop's excess-inventory rows, in a transaction that is rolled back
            // on any error.
            if (shopID <= 0)
                return false;

            try
            {
                DbContext.Database.BeginTransaction();
                var sqldb = new SqlParameter[]
                {
                  new SqlParameter("@ShopID",shopID)
                };
                DbContext.Database.ExecuteSqlRaw("Delete FBAManageExcessInventorys where ShopID = @ShopID", sqldb);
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
        /// 添加FBA库存健康报告
        /// </summary>
        /// <param name="list"></param>
        public bool AddFBAInventoryHealthReport(List<FBAInventoryHealthReport> list)
        {
            // An empty list returns false without calling BulkCopy.
            if (list.Count == 0)
                return false;

            return SqlConnectionExtension.BulkCopy<FBAInventoryHealthReport>(AmazonConfig.AmazonSqlConStr, "FBAInventoryHealthReports", list);
        }

        /// <summary>
        /// 删除 FBAInventoryHealthReports
        /// </summary>
        /// <returns></returns>
        public bool DeleteFBAInventoryHealthReport(int shopID)
        {
            // Deletes only this shop's inventory health rows; other shops' rows stay untouched.
            if (shopID <= 0)
                return false;
            try
            {
                DbContext.Database.BeginTransaction();
                var sqldb = new SqlParameter[]
                {
                  new SqlParameter("@ShopID",shopID)
                };
                DbContext.Database.ExecuteSqlRaw("Delete FBAInventoryHealthReports where ShopID = @ShopID", sqldb);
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
        /// Removes stock report, health report and integration stock rows for shops whose IsEnable
        /// is false, matching the shop's DisplayName against each row's ShopName. It then drops
        /// health-report rows of every shop created before the cutoff.
        /// </summary>
        public void DeleteInvalidStock()
        {
            var shopNames = DbContext.AmazonShops.Where(w=>w.IsEnable==false).Select(s=>s.DisplayName).ToList();

            // Contains becomes a membership test against shopNames; when no shop is disabled,
            // nothing matches and nothing is removed.
            var stockList = DbContext.FBAStockReport.Where(w => shopNames.Contains(w.ShopName)).ToList();

            DbContext.FBAStockReport.RemoveRange(stockList);

            var healthReportList = DbContext.FBAManageInventoryHealthReports.Where(w => shopNames.Contains(w.ShopName)).ToList();

            DbContext.FBAManageInventoryHealthReports.RemoveRange(healthReportList);

            var integrationStockList = DbContext.FBAIntegrationStocks.Where(w => shopNames.Contains(w.ShopName)).ToList();

            DbContext.FBAIntegrationStocks.RemoveRange(integrationStockList);

            // The disabled-shop removals are committed here, separately from the age-based purge
            // below.
            DbContext.SaveChanges();

            DateTime dateTime = DateTime.Now.Date;

            // Run at any time on day D, the cutoff is midnight at the start of D-7. A row created
            // at 09:00 on D-7 survives, and one from D-8 is removed.
            DateTime expireTime = dateTime.AddDays(-7);

            // RemoveRange enumerates the query, loading every expired row so the context can
            // delete them one by one when changes are saved.
            DbContext.FBAManageInventoryHealthReports.RemoveRange(DbContext.FBAManageInventoryHealthReports.Where(w => w.CreateDate < expireTime));

            DbContext.SaveChanges();
        }
    }
}
