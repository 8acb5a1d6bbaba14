/*
 * Upserts an FBA report request record, matching on shop name and report type: if no stored record
 * matches, the given item is inserted; otherwise its tracking fields are copied onto the stored
 * record. Either way the change is saved immediately.
 */
using Selmevan.Amazon.Entity;
using System;
using System.Linq;

namespace Selmevan.Amazon.Services.Processer
{
    public class FBAReportRequestRecordService:BaseWebService
    {
        /// <summary>
        /// 添加缓冲队列
        /// </summary>
        /// <param name="item"></param>
        public void AddFBAReportRequestRecord(FBAReportRequestRecord item)
        {
            // Shop names are compared after ToUpper, so "shop1" and "SHOP1" match the same record.
            // If several records match, only the first one is updated.
            var record = DbContext.FBAReportRequestRecords.Where(x => x.ShopName.ToUpper() == item.ShopName.ToUpper() && x.FBAReportType == item.FBAReportType).FirstOrDefault();
            if (record == null)
            {
                DbContext.FBAReportRequestRecords.Add(item);
            }
            else
            {
                record.Guid = item.Guid;
                record.Status = item.Status;
                record.SubmitDate = item.SubmitDate;
                record.CompleteDate = item.CompleteDate;
            }
            DbContext.SaveChanges();
        }
    
    }
}
