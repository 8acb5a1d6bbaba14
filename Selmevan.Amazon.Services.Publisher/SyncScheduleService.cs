/*
 * Reads the scheduled sync jobs that are switched on, exposing them through an interface backed by
 * the inherited database context.
 */
using Selmevan.Amazon.Database.Processer;
using Selmevan.Amazon.Entity;
using System.Collections.Generic;
using System.Linq;

namespace Selmevan.Amazon.Services.Publisher
{
    public interface ISyncScheduleService {

        /// <summary>
        /// 读取所有激活的任务
        /// </summary>
        /// <returns></returns>
        IList<SyncJobPublish> GetEnabledSyncJobs();

    }
    public class SyncScheduleService : BaseWebService, ISyncScheduleService
    {
        public IList<SyncJobPublish> GetEnabledSyncJobs()
        {
            // Enable is numeric; only rows holding exactly 1 count as active, and any other value
            // is left out.
            return DbContext.SyncJobsPublish.Where(item => item.Enable == 1).ToList();
        }
        
    }
    
}
