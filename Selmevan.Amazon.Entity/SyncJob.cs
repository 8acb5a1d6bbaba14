/*
 * Describes one scheduled job with a cron string and a job detail class name; IsRunning is a
 * nullable bool, so a job can have no running state recorded.
 */
using System;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 此实体对象目前仅用于从数据库表获取所有的任务列表信息
    /// </summary>
    public class SyncJob
    {
        public int JobID { get; set; }

        public string JobName { get; set; }

        public string JobDescription { get; set; }

        public string JobDetailClassName { get; set; }

        /// <summary>
        /// IsFull and Enable are ints rather than bools, so any value besides 0 and 1 is accepted
        /// here.
        /// </summary>
        public int IsFull { get; set; }

        public string CronString { get; set; }

        public DateTime CreateDate { get; set; }

        public int Enable { get; set; }

        public string Remark { get; set; }
        /// <summary>
        /// 改变任务对象是否为新增模式(新的对象)，否则就是修改模式(对象已经存在，替换之)
        /// </summary>
        public bool IsChangeAddMode { get; set; }
        public bool? IsRunning { get; set; }
    }
}
