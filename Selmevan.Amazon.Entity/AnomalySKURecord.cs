using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 异常SKU账号表
    /// </summary>
    public class AnomalySKURecord
    {
        /// <summary>
        /// SKU
        /// </summary>
        public string SKU { get; set; }
        /// <summary>
        /// 店铺
        /// </summary>
        public string ShopName { get; set; }
        /// <summary>
        /// 登录账号
        /// </summary>
        public string LoginName { get; set; }
        /// <summary>
        /// SKU做关联
        /// </summary>
        [NotMapped]
        public string Asin { get; set; }
    }
}
