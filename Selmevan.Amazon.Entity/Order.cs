using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 订单表订单
    /// </summary>
    public class Order : BaseEntity
    {
        /// <summary>
        /// Same layout as Orders but uses a DataAnnotations identity instead of SqlSugar's key
        /// attribute, so the ORM that maps it decides which one counts. The attribute sits above
        /// the summary comment, so that comment is not attached as documentation.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        /// <summary>
        /// dwid
        /// </summary>
        public long Id { get; set; }

        /// <summary>	AmazonOrderId</summary>
        public string AmazonOrderId { set; get; }

        /// <summary>	SellerOrderId</summary>
        public string SellerOrderId { set; get; }

        /// <summary>	PurchaseDate</summary>
        public DateTime? PurchaseDate { set; get; }

        /// <summary>	LastUpdateDate</summary>
        public DateTime? LastUpdateDate { set; get; }

        /// <summary>	OrderStatus</summary>
        public string OrderStatus { set; get; }

        /// <summary>	FulfillmentChannel</summary>
        public string FulfillmentChannel { set; get; }

        /// <summary>	SalesChannel</summary>
        public string SalesChannel { set; get; }

        /// <summary>	OrderChannel</summary>
        public string OrderChannel { set; get; }

        /// <summary>	ShipServiceLevel</summary>
        public string ShipServiceLevel { set; get; }

        /// <summary>	ShippingAddressId</summary>
        public int ShippingAddressId { set; get; }

        /// <summary>	CurrencyCode</summary>
        public string CurrencyCode { set; get; }

        /// <summary>	Amount</summary>
        public string Amount { set; get; }

        /// <summary>	NumberOfItemsShipped</summary>
        public decimal? NumberOfItemsShipped { set; get; }

        /// <summary>	NumberOfItemsUnshipped</summary>
        public decimal? NumberOfItemsUnshipped { set; get; }

        /// <summary>	PaymentMethod</summary>
        public string PaymentMethod { set; get; }

        /// <summary>	PaymentMethodDetails</summary>
        public string PaymentMethodDetails { set; get; }

        /// <summary>	MarketplaceId</summary>
        public string MarketplaceId { set; get; }

        /// <summary>	BuyerName</summary>
        public string BuyerName { set; get; }

        /// <summary>	BuyerCounty</summary>
        public string BuyerCounty { set; get; }

        /// <summary>	ShipmentServiceLevelCategory</summary>
        public string ShipmentServiceLevelCategory { set; get; }

        /// <summary>	ShippedByAmazonTFM</summary>
        public bool? ShippedByAmazonTFM { set; get; }

        /// <summary>	TfmShipmentStatus</summary>
        public string TfmShipmentStatus { set; get; }

        /// <summary>	EasyShipShipmentStatus</summary>
        public string EasyShipShipmentStatus { set; get; }

        /// <summary>	CbaDisplayableShippingLabel</summary>
        public string CbaDisplayableShippingLabel { set; get; }

        /// <summary>	OrderType</summary>
        public string OrderType { set; get; }

        /// <summary>	EarliestShipDate</summary>
        public DateTime? EarliestShipDate { set; get; }

        /// <summary>	LatestShipDate</summary>
        public DateTime? LatestShipDate { set; get; }

        /// <summary>	EarliestDeliveryDate</summary>
        public DateTime? EarliestDeliveryDate { set; get; }

        /// <summary>	LatestDeliveryDate</summary>
        public DateTime? LatestDeliveryDate { set; get; }

        /// <summary>	IsBusinessOrder</summary>
        public bool? IsBusinessOrder { set; get; }

        /// <summary>	PurchaseOrderNumber</summary>
        public string PurchaseOrderNumber { set; get; }

        /// <summary>	IsPrime</summary>
        public bool? IsPrime { set; get; }

        /// <summary>	IsGlobalExpressEnabled</summary>
        public bool? IsGlobalExpressEnabled { set; get; }

        /// <summary>	IsPremiumOrder</summary>
        public bool? IsPremiumOrder { set; get; }

        /// <summary>	ReplacedOrderId</summary>
        public string ReplacedOrderId { set; get; }

        /// <summary>	IsReplacementOrder</summary>
        public bool? IsReplacementOrder { set; get; }

        /// <summary>	PromiseResponseDueDate</summary>
        public DateTime? PromiseResponseDueDate { set; get; }

        /// <summary>	IsEstimatedShipDateSet</summary>
        public bool? IsEstimatedShipDateSet { set; get; }

        /// <summary>	IsSoldByAB</summary>
        public bool? IsSoldByAB { set; get; }

        /// <summary>	IsISPU</summary>
        public bool? IsISPU { set; get; }


        /// <summary>
        /// SellerId and ShopName are not part of the order data itself. They are filled in here so
        /// rows can be grouped by shop. Amount is a string and the quantities are decimal?, so sums
        /// need parsing first. ShippingAddressId is a non-nullable int, so an order with no address
        /// stores 0, not null.
        /// </summary>
        public string SellerId { set; get; }
        /// <summary>
        /// 表店铺字段
        /// </summary>
        public string ShopName { set; get; }
    }
}
