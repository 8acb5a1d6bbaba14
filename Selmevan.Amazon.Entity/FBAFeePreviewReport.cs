using CsvHelper.Configuration.Attributes;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// FBA手续费 
    /// </summary>
    public class FBAFeePreviewReport
    {
        /// <summary>
        /// ShopID, ShopName, CreateDate and ServerName have no Name attribute; they are set by the
        /// importer after reading the CSV. Every fee and size column is kept as a string, so blank
        /// cells or text read in without error, and the code that uses them must parse and check
        /// them. The header of EstimatedFutureFee must match the report text exactly, including the
        /// spaces, brackets and plus sign; if it differs by one character the property stays null
        /// and no error is raised. Sizes and weight have to be read together with UnitOfDimension
        /// and UnitOfWeight, because the units vary. For example, a longest side of "12.5" with
        /// unit "inches" is not the same as 12.5 centimetres. Money fields go with Currency in the
        /// same way. Properties are matched to headers by the Name attribute, not by column
        /// position, so the column order in the file does not matter.
        /// </summary>
        public int ShopID { get; set; }
        public string ShopName { get; set; }
        /// <summary>
        /// 卖家自有SKU
        /// </summary>
        [Name("sku")]
        public string Sku { get; set; }
        /// <summary>
        /// 亚马逊平台提供的唯一编码，用于在亚马逊内部配送库存是识别产品.
        /// </summary>
        [Name("fnsku")]
        public string Fnsku{ get; set; }
        /// <summary>
        /// 亚马逊平台唯一识别ID
        /// </summary>
        [Name("asin")]
        public string Asin{ get; set; }
        /// <summary>
        /// 亚马逊平台的具体站点
        /// </summary>
        [Name("amazon-store")]
        public string AmazonStore { get; set; }
        /// <summary>
        /// 亚马逊平台的产品名称
        /// </summary>
        [Name("product-name")]
        public string ProductName { get; set; }
        /// <summary>
        /// 产品分类
        /// </summary>
        [Name("product-group")]
        public string ProductGroup { get; set; }
        /// <summary>
        /// 品牌
        /// </summary>
        [Name("brand")]
        public string Brand{ get; set; }
        /// <summary>
        /// 是否使用AFN配送 值是（AFN）或者否（MFN）
        /// </summary>
        [Name("fulfilled-by")]
        public string FulfilledBy{ get; set; }
        /// <summary>
        /// 售价
        /// </summary>
        [Name("your-price")]
        public string YourPrice{ get; set; }
        /// <summary>
        /// 产品实际成交价
        /// </summary>
        [Name("sales-price")]
        public string  SalesPrice{ get; set; }
        /// <summary>
        /// 商品的长
        /// </summary>
        [Name("longest-side")]
        public string LongestSide{ get; set; }
        /// <summary>
        /// 商品的半长
        /// </summary>
        [Name("median-side")]
        public string MedianSide{ get; set; }
        /// <summary>
        /// 商品的最短边
        /// </summary>
        [Name("shortest-side")]
        public string ShortestSide{ get; set; }
        /// <summary>
        /// 包装完整尺寸(低宽*高+2（宽+高）
        /// </summary>
        [Name("length-and-girth")]
        public string LengthAndGirth{ get; set; }
        /// <summary>
        /// 尺寸的单位英寸（inches centimeters).
        /// </summary>
        [Name("unit-of-dimension")]
        public string UnitOfDimension { get; set; }
        /// <summary>
        /// 商品重量（单位：磅）
        /// </summary>
        [Name("item-package-weight")]
        public string ItemPackageWeight { get; set; }
        /// <summary>
        /// 商品重量单位
        /// </summary>
        [Name("unit-of-weight")]
        public string UnitOfWeight{ get; set; }
        /// <summary>
        /// 产品等级
        /// </summary>
        [Name("product-size-tier")]
        public string ProductSizeTier{ get; set; }
        /// <summary>
        /// 币种
        /// </summary>
        [Name("currency")]
        public string Currency { get; set; }
        /// <summary>
        /// 费用总价
        /// </summary>
        [Name("estimated-fee-total")]
        public string EstimatedFeeTotal{ get; set; }
        /// <summary>
        /// 佣金
        /// </summary>
        [Name("estimated-referral-fee-per-unit")]
        public string EstimatedReferralFeePerUnit { get; set; }
        /// <summary>
        /// Media类订单转运费
        /// </summary>
        [Name("estimated-variable-closing-fee")]
        public string EstimatedVariableClosingFee { get; set; }
        /// <summary>
        /// 处理费 亚马逊收取的每笔订单的订单处理费金额 每件商品收取的订单处理费金额
        /// </summary>
        [Name("estimated-order-handling-fee-per-order")]
        public string EstimatedOrderHandlingFeePerOrder { get; set; }
        /// <summary>
        /// 操作费 由提供基础拣选、打包和末端配送的亚马逊员工完成。操作费按件数或订单数计算的，按照包裹尺寸和
        /// </summary>
        [Name("estimated-pick-pack-fee-per-unit")]
        public string EstimatedPickPackFeePerUnit { get; set; }
        /// <summary>
        /// 重量处理费
        /// </summary>
        [Name("estimated-weight-handling-fee-per-unit")]
        public string EstimatedWeightHandlingFeePerUnit { get; set; }
        /// <summary>
        /// 物流费
        /// </summary>
        [Name("expected-fulfillment-fee-per-unit")]
        public string ExpectedFulfillmentFeePerUnit { get; set; }
        /// <summary>
        /// 预计费用（当前费用+后续费用)  产品上架前最高费用的预估 建议：以此为计算依据核算产品的盈亏是否可以上架
        /// </summary>
        [Name("estimated-future-fee (Current Selling on Amazon + Future Fulfillment fees)")]
        public string EstimatedFutureFee { get; set; }
        /// <summary>
        /// 当前费用：订单处理费 
        /// </summary>
        [Name("estimated-future-order-handling-fee-per-order")]
        public string EstimatedFutureOrderHandlingFeePerOrder { get; set; }
        /// <summary>
        /// 当前费用：操作费
        /// </summary>
        [Name("estimated-future-pick-pack-fee-per-unit")]
        public string EstimatedFuturePickPackFeePerUnit { get; set; }
        /// <summary>
        /// 当前费用：重量处理费
        /// </summary>
        [Name("estimated-future-weight-handling-fee-per-unit")]
        public string EstimatedFutureWeightHandlingFeePerUnit { get; set; }
        /// <summary>
        /// 当前费用：物流费
        /// </summary>
        [Name("expected-future-fulfillment-fee-per-unit")]
        public string ExpectedFutureFulfillmentFeePerUnit { get; set; }
        /// <summary>
        /// 导入时间
        /// </summary>
        public DateTime CreateDate { get; set; } 
        /// <summary>
        /// Server that did the import, set in code.
        /// </summary>
        public String ServerName { set; get; }
    }
}
