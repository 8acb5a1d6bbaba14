using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity.ERP
{
    /// <summary>
    /// 店铺账号与用户表的映射关系
    /// </summary>
    public class ShopAccountUserMapping
    {
        /// <summary>
        /// 自增id
        /// </summary>
        public long ID { get; set; }

        /// <summary>
        /// 平台
        /// </summary>
        public string Platform { get; set; }

        /// <summary>
        /// 平台下账户名
        /// </summary>
        public string AccountNo { get; set; }

        /// <summary>
        /// 用户登录名
        /// </summary>
        public string LoginName { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 更新人
        /// </summary>
        public string UpdateUser { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? UpdateDate { get; set; }
    }
}
