/*
 * Stores listing report rows per shop. Add bulk-copies a list into ListingReport and returns the
 * copy's result, and Delete removes one shop's rows inside a transaction. Unlike the FBA delete
 * methods, Delete never rethrows; it reports failure only as false.
 */
using Microsoft.EntityFrameworkCore;
using NLog;
using Selmevan.Amazon.Entity;
using System;
using System.Collections.Generic;

namespace Selmevan.Amazon.Services.Processer
{
    public class ListingService:BaseWebService
    {
        ILogger logger = LogManager.GetLogger("ListingService");

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="list"></param>
        public bool Add(List<ListingReport> list)
        {
            // An empty list returns false, so false here can mean either nothing to copy or a
            // failed copy.
            if (list.Count == 0)
                return false;

            return Selmevan.Amazon.Services.Processer.Common.SqlConnectionExtension.BulkCopy<ListingReport>(AppsettingsHelper.AmazonConfig.AmazonSqlConStr, "ListingReport", list);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public bool Delete(int shopID)
        {
            // Non-positive IDs return false without opening a transaction.
            if (shopID <= 0)
                return false;

            try
            {
                DbContext.Database.BeginTransaction();
                var sqldb = new Microsoft.Data.SqlClient.SqlParameter[]
                {
                  new Microsoft.Data.SqlClient.SqlParameter("@ShopID",shopID)
                };
                DbContext.Database.ExecuteSqlRaw("Delete ListingReport where ShopID = @ShopID", sqldb);
                DbContext.Database.CommitTransaction();
                return true;
            }
            catch (Exception)
            {
                // The error is discarded after the rollback, not logged or rethrown, so the caller
                // sees only the false result.
                DbContext.Database.RollbackTransaction();
                return false;
            }

        }
    }
}
