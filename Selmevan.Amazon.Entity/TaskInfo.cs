/*
 * Holds one stored task: its type, an optional shop, an enable flag, and its parameters as a class
 * type name plus a string.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity
{
    public class TaskInfo
    {
        /// <summary>
        /// MaxErrorCount gets 5 from its initializer on every construction. Because it is
        /// NotMapped, it is never read from or written to the table, so each loaded task starts at
        /// 5.
        /// </summary>
        public TaskInfo()
        {

        }


        /// <summary>
        /// 最大错误重试次数
        /// </summary>
        [NotMapped]
        public int MaxErrorCount { get; set; } = 5;


        public int TaskInfoId { get; set; }

        public DateTime CreateData { get; set; }


        public string ParamsClassType { get; set; }

        public string ParamsString { get; set; }


        public int? ShopID { get; set; }


        public int? TaskTypeId { get; set; }

        public bool IsEnable { get; set; }


    }
}
