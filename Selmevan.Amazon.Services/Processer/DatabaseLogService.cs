/*
 * Writes operation log entries and purges old ones through the inherited Amazon database context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Services.Processer
{
    public class DatabaseLogService : BaseWebService, IDatabaseLogService
    {
        public bool Save(OperationsLogs model)
        {
            DbContext.OperationsLog.Add(model);
            DbContext.SaveChanges();
            // Returns true whenever SaveChanges completes without throwing.
            return true;
        }

        /// <summary>
        /// 清除日志
        /// </summary>
        /// <param name="dateTime"></param>
        public void DelLog(DateTime dateTime)
        {
            // Only entries strictly earlier than dateTime match; they are loaded, then removed in
            // one SaveChanges.
            List<OperationsLogs> logsList = DbContext.OperationsLog.Where(x => x.CreateTime < dateTime).ToList();
            DbContext.OperationsLog.RemoveRange(logsList);
            DbContext.SaveChanges();
        }
    }
}
