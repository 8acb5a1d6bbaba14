/*
 * Has the same properties as SyncJob under a separate type. The two share no base class, so a
 * property added to one does not appear in the other.
 */
using System;

namespace Selmevan.Amazon.Entity
{
    public class SyncJobPublish
    {
        public int JobID { get; set; }

        public string JobName { get; set; }

        public string JobDescription { get; set; }

        public string JobDetailClassName { get; set; }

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
