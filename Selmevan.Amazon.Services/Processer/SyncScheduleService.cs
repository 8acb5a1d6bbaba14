/*
 * Reads the scheduled sync jobs marked enabled, meaning their Enable field equals 1, from
 * SyncJobsProcess through DbContext.
 */
using System.Collections.Generic;
using System.Linq;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Services.Processer
{
    public interface ISyncScheduleService
    {
        /// <summary>
        /// 读取所有激活的任务
        /// </summary>
        /// <returns></returns>
        IList<SyncJob> GetEnabledSyncJobs();
    }

    public class SyncScheduleService : BaseWebService, ISyncScheduleService
    {
        public IList<SyncJob> GetEnabledSyncJobs()
        {
            // Any other Enable value, 0 included, leaves the job out; a table with no enabled job
            // gives an empty list.
            return DbContext.SyncJobsProcess.Where(item => item.Enable == 1).ToList();
        }
    }
}
