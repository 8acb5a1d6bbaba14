/*
 * One history row per SKU put into an FBA shipment plan, recording the user who added it and when.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// FBA发货历史记录
    /// </summary>
    public class FBAIssuedList
    {
        /// <summary>
        /// Long identifier for the row, separate from the SKU.
        /// </summary>
        public long Id { get; set; }

        public string Sku { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 添加发货计划用户名
        /// </summary>
        public string CreateUser { get; set; }
    }
}
