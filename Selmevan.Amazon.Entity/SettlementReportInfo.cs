/*
 * Holds one row of a settlement report: string ids for the settlement, order, adjustment and
 * shipment, then a type-and-amount pair for each kind of charge, plus SKU, quantity and posting
 * date. Every amount, the quantity and the date are nullable, so a row carries only the charges it
 * has and leaves the others null.
 */
using System;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 结算基本信息
    /// </summary>
    public class SettlementReportInfo
    {
        /// <summary>
        /// The row's own int Id, apart from SettlementId and the other ids, which are all kept as
        /// strings.
        /// </summary>
        public int Id { get; set; }
        public string SettlementId { get; set; }
        public string TransactionType { get; set; }
        public string OrderId { get; set; }
        public string MerchantOrderId { get; set; }
        public string AdjustmentId { get; set; }
        public string ShipmentId { get; set; }
        public string MarketplaceName { get; set; }
        public string ShipmentFeeType { get; set; }
        /// <summary>
        /// Each amount pairs with the type field just above it: ShipmentFeeType names the fee and
        /// ShipmentFeeAmount holds its value, and both are null by default on a row without that
        /// fee.
        /// </summary>
        public decimal? ShipmentFeeAmount { get; set; }
        public string OrderFeeType { get; set; }
        public decimal? OrderFeeAmount { get; set; }
        public string FulfillmentId { get; set; }
        public DateTime? PostedDate { get; set; }
        public string OrderItemCode { get; set; }
        public string MerchantOrderItemId { get; set; }
        public string MerchantAdjustmentItemId { get; set; }
        public string Sku { get; set; }
        public int? QuantityPurchased { get; set; }
        public string PriceType { get; set; }
        public decimal? PriceAmount { get; set; }
        public string ItemRelatedFeeType { get; set; }
        public decimal? ItemRelatedFeeAmount { get; set; }
        public decimal? MiscFeeAmount { get; set; }
        public decimal? OtherFeeAmount { get; set; }
        public string OtherFeeReasonDescription { get; set; }
        public string PromotionId { get; set; }
        public string PromotionType { get; set; }
        public decimal? PromotionAmount { get; set; }
        public string DirectPaymentType { get; set; }
        public decimal? DirectPaymentAmount { get; set; }
        public decimal? OtherAmount { get; set; }
    }
}
