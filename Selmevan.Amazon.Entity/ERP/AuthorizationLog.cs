using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity.ERP
{
    /// <summary>
    /// 授权日志
    /// </summary>
    public class AuthorizationLog
    {
        /// <summary>
        /// 13位分布式码
        /// </summary>
        public long ID { get; set; }

        /// <summary>
        /// 授权对象标识
        /// </summary>
        public string ObjectKey { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 操作人记录json
        /// </summary>
        public string OperatorRecordJson { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreateDate { get; set; }
    }
}
