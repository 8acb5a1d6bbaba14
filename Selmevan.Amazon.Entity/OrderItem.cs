using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 订单item
    /// </summary>
    public class OrderItem : BaseEntity
    {
        /// <summary>	AmazonOrderId</summary>
        public string AmazonOrderId { set; get; }

        /// <summary>	Asin</summary>
        public string Asin { set; get; }

        /// <summary>	SellerSKU</summary>
        public string SellerSKU { set; get; }

        /// <summary>	OrderItemId</summary>
        public string OrderItemId { set; get; }

        /// <summary>	Title</summary>
        public string Title { set; get; }

        /// <summary>	QuantityOrdered</summary>
        public decimal? QuantityOrdered { set; get; }

        /// <summary>	QuantityShipped</summary>
        public decimal? QuantityShipped { set; get; }

        /// <summary>	NumberOfItems</summary>
        public decimal? NumberOfItems { set; get; }

        /// <summary>	PointsNumber</summary>
        public decimal? PointsNumber { set; get; }

        /// <summary>	MoneyPointsNumberId</summary>
        public int? MoneyPointsNumberId { set; get; }

        /// <summary>	MoneyItemPrice</summary>
        public int? MoneyItemPrice { set; get; }

        /// <summary>	MoneyShippingPrice</summary>
        public int? MoneyShippingPrice { set; get; }

        /// <summary>	MoneyGiftWrapPrice</summary>
        public int? MoneyGiftWrapPrice { set; get; }

        /// <summary>	MoneyItemTax</summary>
        public int? MoneyItemTax { set; get; }

        /// <summary>	MoneyShippingTax</summary>
        public int? MoneyShippingTax { set; get; }

        /// <summary>	MoneyGiftWrapTax</summary>
        public int? MoneyGiftWrapTax { set; get; }

        /// <summary>	MoneyShippingDiscount</summary>
        public int? MoneyShippingDiscount { set; get; }

        /// <summary>	MoneyShippingDiscountTax</summary>
        public int? MoneyShippingDiscountTax { set; get; }

        /// <summary>	MoneyPromotionDiscount</summary>
        public int? MoneyPromotionDiscount { set; get; }

        /// <summary>	MoneyPromotionDiscountTax</summary>
        public int? MoneyPromotionDiscountTax { set; get; }

        /// <summary>	MoneyCodFee</summary>
        public int? MoneyCodFee { set; get; }

        /// <summary>	MoneyCodFeeDiscount</summary>
        public int? MoneyCodFeeDiscount { set; get; }

        /// <summary>	PromotionIds</summary>
        public string PromotionIds { set; get; }

        /// <summary>	DeemedResellerCategory</summary>
        public string DeemedResellerCategory { set; get; }

        /// <summary>	IossNumber</summary>
        public string IossNumber { set; get; }

        /// <summary>	IsGift</summary>
        public bool? IsGift { set; get; }

        /// <summary>	GiftMessageText</summary>
        public string GiftMessageText { set; get; }

        /// <summary>	GiftWrapLevel</summary>
        public string GiftWrapLevel { set; get; }

        /// <summary>	InvoiceRequirement</summary>
        public string InvoiceRequirement { set; get; }

        /// <summary>	BuyerSelectedInvoiceCategory</summary>
        public string BuyerSelectedInvoiceCategory { set; get; }

        /// <summary>	InvoiceTitle</summary>
        public string InvoiceTitle { set; get; }

        /// <summary>	InvoiceInformation</summary>
        public string InvoiceInformation { set; get; }

        /// <summary>	ConditionNote</summary>
        public string ConditionNote { set; get; }

        /// <summary>	ConditionId</summary>
        public string ConditionId { set; get; }

        /// <summary>	ConditionSubtypeId</summary>
        public string ConditionSubtypeId { set; get; }

        /// <summary>	ScheduledDeliveryStartDate</summary>
        public string ScheduledDeliveryStartDate { set; get; }

        /// <summary>	ScheduledDeliveryEndDate</summary>
        public string ScheduledDeliveryEndDate { set; get; }

        /// <summary>	PriceDesignation</summary>
        public string PriceDesignation { set; get; }

        /// <summary>	CustomizedURL</summary>
        public string CustomizedURL { set; get; }

        /// <summary>	Model</summary>
        public string Model { set; get; }

        /// <summary>	ResponsibleParty</summary>
        public string ResponsibleParty { set; get; }

        /// <summary>	SerialNumberRequired</summary>
        public bool? SerialNumberRequired { set; get; }

        /// <summary>	IsTransparency</summary>
        public bool? IsTransparency { set; get; }

        /// <summary>	StoreChainStoreId</summary>
        public string StoreChainStoreId { set; get; }
        /// <summary>
        /// 店铺
        /// </summary>
        public string ShopName { set; get; }
    }
}
