// Stand-in for the model classes of the marketplace's Orders client library
// (namespace MarketplaceWebServiceOrders.Model), which no package registry serves. Plain classes
// with only the members the project reads; Newtonsoft.Json fills them from the seller API's JSON
// (orders and order items, PascalCase property names as the API sends them).
using System;
using System.Collections.Generic;

namespace MarketplaceWebServiceOrders.Model
{
    public class Order
    {
        public string AmazonOrderId { get; set; }

        public string SellerOrderId { get; set; }

        public DateTime PurchaseDate { get; set; }

        public DateTime LastUpdateDate { get; set; }

        public string OrderStatus { get; set; }

        public string FulfillmentChannel { get; set; }

        public string SalesChannel { get; set; }

        public string OrderChannel { get; set; }

        public string ShipServiceLevel { get; set; }

        public Address ShippingAddress { get; set; }

        public Money OrderTotal { get; set; }

        public decimal? NumberOfItemsShipped { get; set; }

        public decimal? NumberOfItemsUnshipped { get; set; }

        public string PaymentMethod { get; set; }

        public List<string> PaymentMethodDetails { get; set; } = new List<string>();

        public string MarketplaceId { get; set; }

        public string BuyerName { get; set; }

        public string BuyerCounty { get; set; }

        public string ShipmentServiceLevelCategory { get; set; }

        public bool? ShippedByAmazonTFM { get; set; }

        public string TFMShipmentStatus { get; set; }

        public string EasyShipShipmentStatus { get; set; }

        public string CbaDisplayableShippingLabel { get; set; }

        public string OrderType { get; set; }

        public DateTime? EarliestShipDate { get; set; }

        public DateTime? LatestShipDate { get; set; }

        public DateTime? EarliestDeliveryDate { get; set; }

        public DateTime? LatestDeliveryDate { get; set; }

        public bool? IsBusinessOrder { get; set; }

        public string PurchaseOrderNumber { get; set; }

        public bool? IsPrime { get; set; }

        public bool? IsPremiumOrder { get; set; }

        public bool? IsGlobalExpressEnabled { get; set; }

        public string ReplacedOrderId { get; set; }

        public bool? IsReplacementOrder { get; set; }

        public DateTime? PromiseResponseDueDate { get; set; }

        public bool? IsEstimatedShipDateSet { get; set; }

        public bool? IsSoldByAB { get; set; }

        public bool? IsISPU { get; set; }
    }

    public class Address
    {
        public string Name { get; set; }

        public string AddressLine1 { get; set; }

        public string AddressLine2 { get; set; }

        public string AddressLine3 { get; set; }

        public string City { get; set; }

        public string County { get; set; }

        public string District { get; set; }

        public string StateOrRegion { get; set; }

        public string Municipality { get; set; }

        public string PostalCode { get; set; }

        public string CountryCode { get; set; }

        public string Phone { get; set; }

        public string AddressType { get; set; }

        public bool? IsAddressSharingConfidential { get; set; }
    }

    public class Money
    {
        public string CurrencyCode { get; set; }

        public string Amount { get; set; }
    }

    public class OrderItem
    {
        public string ASIN { get; set; }

        public string SellerSKU { get; set; }

        public string OrderItemId { get; set; }

        public BuyerCustomizedInfoDetail BuyerCustomizedInfo { get; set; }

        public string Title { get; set; }

        public decimal? QuantityOrdered { get; set; }

        public decimal? QuantityShipped { get; set; }

        public PointsGrantedDetail PointsGranted { get; set; }

        public ProductInfoDetail ProductInfo { get; set; }

        public Money ItemPrice { get; set; }

        public Money ShippingPrice { get; set; }

        public Money GiftWrapPrice { get; set; }

        public TaxCollection TaxCollection { get; set; }

        public Money ItemTax { get; set; }

        public Money ShippingTax { get; set; }

        public Money GiftWrapTax { get; set; }

        public Money ShippingDiscount { get; set; }

        public Money ShippingDiscountTax { get; set; }

        public Money PromotionDiscount { get; set; }

        public Money PromotionDiscountTax { get; set; }

        public List<string> PromotionIds { get; set; } = new List<string>();

        public Money CODFee { get; set; }

        public Money CODFeeDiscount { get; set; }

        public bool? IsGift { get; set; }

        public string GiftMessageText { get; set; }

        public string GiftWrapLevel { get; set; }

        public InvoiceData InvoiceData { get; set; }

        public string ConditionNote { get; set; }

        public string ConditionId { get; set; }

        public string ConditionSubtypeId { get; set; }

        public string ScheduledDeliveryStartDate { get; set; }

        public string ScheduledDeliveryEndDate { get; set; }

        public string PriceDesignation { get; set; }

        public bool? SerialNumberRequired { get; set; }

        public bool? IsTransparency { get; set; }

        public string IossNumber { get; set; }

        public string StoreChainStoreId { get; set; }

        public string DeemedResellerCategory { get; set; }
    }

    public class BuyerCustomizedInfoDetail
    {
        public string CustomizedURL { get; set; }
    }

    public class PointsGrantedDetail
    {
        public decimal? PointsNumber { get; set; }

        public Money PointsMonetaryValue { get; set; }
    }

    public class ProductInfoDetail
    {
        public decimal? NumberOfItems { get; set; }
    }

    public class TaxCollection
    {
        public string Model { get; set; }

        public string ResponsibleParty { get; set; }
    }

    public class InvoiceData
    {
        public string InvoiceRequirement { get; set; }

        public string BuyerSelectedInvoiceCategory { get; set; }

        public string InvoiceTitle { get; set; }

        public string InvoiceInformation { get; set; }
    }
}
