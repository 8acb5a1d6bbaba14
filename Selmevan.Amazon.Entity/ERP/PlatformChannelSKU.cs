using System;

namespace Selmevan.Amazon.Entity.ERP
{
    /// <summary>
    /// 平台产品对应SKU
    /// </summary>
    public class PlatformChannelSKU
    {
        /// <summary>
        /// 平台SKU
        /// </summary>
        public string MSKU { get; set; }

        /// <summary>
        /// 平台标识 
        /// </summary>
        public string Platform { get; set; }

        /// <summary>
        /// 平台对应的账号
        /// </summary>
        public string AccountNo { get; set; }

        /// <summary>
        /// SKU
        /// </summary>
        public string SKU { get; set; }

        /// <summary>
        /// 其他平台标识
        /// </summary>
        public string ObjectKey { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdateUser { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateDate { get; set; }
        /// <summary>
        /// 负责人MapID
        /// </summary>
        public string ChargePerson { get; set; }
        /// <summary>
        /// 是否合并发货，默认false
        /// </summary>
        public bool IsCombinedShipping { get; set; }
    }
}
