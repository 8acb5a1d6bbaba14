/*
 * Filters incoming anomaly SKU records and bulk-inserts the new ones, then notifies their owners
 * through DingTalk and empties the table. Add drops records whose SKU already has a non-empty ERP
 * SKU under an Amazon MSKU, or that are already stored for the same shop. It stamps each remaining
 * record with its shop owner's login name. SendNotice messages the owners of still-unmapped
 * records and calls Delete only when the send succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Selmevan.Amazon.Database.ERP;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.ERP;
using Selmevan.Amazon.Services.Processer.Common;

namespace Selmevan.Amazon.Services.Processer
{
    public class AnomalySKURecordService : BaseWebService
    {
        /// <summary>
        /// Static, so SendNotice calls from any instance run one at a time.
        /// </summary>
        static readonly object lockObj = new object();
        #region  写入 
        public bool Add(List<AnomalySKURecord> list)
        {
            // An empty batch writes nothing and returns false; otherwise the result is whatever
            // the bulk copy returns.
            if (list.Count == 0) return false;
            List<string> skus = new List<string>();
            List<string> shopNames = new List<string>();

            list.ForEach(x =>
            {
                skus.Add(x.SKU);
                shopNames.Add(x.ShopName);
            });

            // amazon 平台下的sku
            List<string> mskus = ErpDbContext.PlatformChannelSkus.Where(x => x.Platform == "Amazon" && skus.Contains(x.MSKU) && x.SKU != null && x.SKU != "").Select(s => s.MSKU.ToUpper()).ToList();

            var anomalySkus = DbContext.AnomalySKURecords.Where(w => skus.Contains(w.SKU)).ToList();

            // Ordered by ID, so when several mappings share an account number, Find below picks
            // the lowest ID.
            var shopAccountUsers = ErpDbContext.ShopAccountUserMappings.Where(w => shopNames.Contains(w.AccountNo) && w.Platform == "Amazon")
                .OrderBy(o => o.ID).ToList();

            List<AnomalySKURecord> newList = new List<AnomalySKURecord>();

            foreach (var item in list)
            {
                // Both sides are upper-cased, so the match ignores case.
                if (mskus.Contains(item.SKU.ToUpper())) continue;


                var info = anomalySkus.Find(f => f.SKU.ToUpper() == item.SKU.ToUpper() && f.ShopName.ToUpper() == item.ShopName.ToUpper());

                if (info == null)
                {
                    // Records whose shop has no Amazon account mapping are dropped rather than
                    // stored without a login name.
                    var shopAccount = shopAccountUsers.Find(x => x.AccountNo.ToUpper() == item.ShopName.ToUpper());

                    if (shopAccount != null)
                    {
                        item.LoginName = shopAccount.LoginName;
                        newList.Add(item);
                    }
                }
            }

            return SqlConnectionExtension.BulkCopy(AppsettingsHelper.AmazonConfig.AmazonSqlConStr, "AnomalySKURecords", newList);
        }

        /// <summary>
        ///发送异常sku信息
        /// </summary>
        public void SendNotice()
        {
            lock (lockObj)
            {
                List<string> skus = DbContext.AnomalySKURecords.Select(x => x.SKU).ToList();

                List<string> mSkus = ErpDbContext.PlatformChannelSkus.Where(x => x.Platform == "Amazon" && skus.Contains(x.MSKU) && x.SKU != null && x.SKU != "").Select(s => s.MSKU).ToList();//amazon 平台下的sku

                // Grouping yields each login name once.
                var loginNameList = DbContext.AnomalySKURecords.Where(w => !mSkus.Contains(w.SKU)).GroupBy(g => g.LoginName).Select(s => s.Key).ToList();

                var dingIds = ErpDbContext.ErpUsers.Where(w => loginNameList.Contains(w.LoginName)).Select(x => x.DingDingID).ToList();

                // With no recipients nothing is sent, and the records stay for a later run.
                if (dingIds.Count == 0) return;

                if (AppsettingsHelper.DingTalkHelper.SendWorkMessage(dingIds, "你有MSKU需要维护，请前往ERP管理系统【产品库→产品管理→MSKU管理V2】进行维护"))
                {
                    //通知完后删除异常信息
                    this.Delete();
                }
            }
        }

        public void Delete()
        {
            try
            {
                DbContext.Database.BeginTransaction();
                // Removes every row, not only those just notified; any exception rolls back and is
                // rethrown with its message.
                DbContext.Database.ExecuteSqlRaw("Delete AnomalySKURecords");
                DbContext.Database.CommitTransaction();
            }
            catch (Exception e)
            {
                DbContext.Database.RollbackTransaction();
                throw new Exception(e.Message);
            }
        }

        #endregion
    }
}
