/*
 * Persists task process log entries. Save inserts one entry and saves immediately; Del removes
 * every entry whose CreateTime is strictly earlier than the given time, so entries stamped exactly
 * at that time are kept.
 */
using System;
using Selmevan.Amazon.Entity;
using System.Linq;

namespace Selmevan.Amazon.Services.Processer
{
    /// <summary>
    /// 任务日志服务
    /// </summary>
    public class FileLogService : BaseWebService, IFileLogService
    {
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        public void Save(TaskProcessLog model)
        {
            DbContext.TaskProcessLog.Add(model);

            DbContext.SaveChanges();
        }

        /// <summary>
        /// 清理
        /// </summary>
        /// <param name="dateTime"></param>
        public void Del(DateTime dateTime)
        {
            var list = DbContext.TaskProcessLog.Where(x => x.CreateTime < dateTime).ToList();

            DbContext.TaskProcessLog.RemoveRange(list);

            DbContext.SaveChanges();
        }
    }
}
