using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// amazon店铺信息
    /// </summary>
    public class AmazonShop
    {
        /// <summary>
        /// 店铺
        /// </summary>
        public int ShopId { get; set; }
        /// <summary>
        /// 店铺名称
        /// </summary>
        public string ShopName { get; set; }
        /// <summary>
        /// Name shown for the shop where ShopName is not used; nothing in this class fills it from
        /// ShopName.
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// 终端点
        /// </summary>
        public int EndpointId { get; set; }
        /// <summary>
        /// 卖家ID
        /// </summary>
        public string SellerID { get; set; }
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsEnable { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// 授权人
        /// </summary>
        public string AuthorizationUser { get; set; }
        /// <summary>
        /// 授权时间
        /// </summary>
        public DateTime? AuthorizationDate { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdateUser { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateDate { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// Nullable, so a shop that has never been authorised has no expiry. Kept next to
        /// RefreshToken, which is held as plain text here.
        /// </summary>
        public DateTime? AccessTokenExpiresData { get; set; }
        public string RefreshToken { get; set; }
        /// <summary>
        /// Held as a string, so any numeric meaning is left to the code that reads it.
        /// </summary>
        public string SaleCharges { get; set; }
        public string EasyWarehouseAccount { get; set; }
    }
}
