using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 销售信息表
    /// </summary>
    public class SalesInfo
    {
        /// <summary>
        /// 订单编号
        /// </summary>
        public string AmazonOrderId { get; set; }
        /// <summary>
        /// Asin编号
        /// </summary>
        public string Asin { get; set; }
        /// <summary>
        /// 产品表Id
        /// </summary>
        public int? MapId { get; set; }
        /// <summary>
        /// 卖家自有sku
        /// </summary>
        public string SellerSku { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public decimal MoneyItemPrice { get; set; }
        //订单数量
        public int NumberOfItems { get; set; }
        // 重新计算
        public bool ReCompute { get; set; }
        /// <summary>
        /// 卖家ID
        /// </summary>
        public string SellerId { get; set; }
        //销售渠道
        public string SalesChanel { get; set; }
        //店铺名
        public string ShopName { get; set; }
        /// <summary>
        /// 本地Sku 此处为了给表Sales_Data做连接查询使用
        /// </summary>
        public string Sku { get; set; }
        /// <summary>
        /// 购买时间
        /// </summary>
        public DateTime PurchaseDate { get; set; }
        //币种符号  1. RMB 2. $ 3. CAD
        public string CurrencyCode { get; set; }
        /// <summary>
        /// Only SalesInfo has this field, not SalesItemInfo. Here price is decimal and quantity
        /// int; SalesItemInfo keeps string and decimal?, so values must be converted when copying
        /// between them.
        /// </summary>
        public string FulfillmentChannel { get; set; }
    }
}
