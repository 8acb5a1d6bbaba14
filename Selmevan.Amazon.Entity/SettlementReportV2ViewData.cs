/*
 * Binds one row of the settlement report through CsvHelper Name attributes. Unlike the listing and
 * ledger rows, dates, amounts and quantity are typed as nullable values. CsvHelper's nullable
 * converters turn an empty cell into null, while a non-empty cell that cannot be parsed makes the
 * read throw. The remaining columns stay strings.
 */
using CsvHelper.Configuration.Attributes;
using System;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// Settlement header values such as dates and total amount sit on the same class as the
    /// per-transaction columns, so one type covers every row shape.
    /// </summary>
    public class SettlementReportV2ViewData
    {
        [Name("settlement-id")]
        public string SettlementId { get; set; }

        /// <summary>
        /// Nullable, so a row with an empty date cell reads as null instead of failing.
        /// </summary>
        [Name("settlement-start-date")]
        public DateTime? SettlementStartDate { get; set; }

        [Name("settlement-end-date")]
        public DateTime? SettlementEndDate { get; set; }

        [Name("deposit-date")]
        public DateTime? DepositDate { get; set; }

        /// <summary>
        /// decimal? keeps money exact, and an empty cell becomes null rather than zero.
        /// </summary>
        [Name("total-amount")]
        public decimal? TotalAmount { get; set; }

        [Name("currency")]
        public string Currency { get; set; }

        [Name("transaction-type")]
        public string TransactionType { get; set; }

        [Name("order-id")]
        public string OrderId { get; set; }

        [Name("merchant-order-id")]
        public string MerchantOrderId { get; set; }

        [Name("adjustment-id")]
        public string AdjustmentId { get; set; }

        [Name("shipment-id")]
        public string ShipmentId { get; set; }

        [Name("marketplace-name")]
        public string MarketplaceName { get; set; }

        [Name("shipment-fee-type")]
        public string ShipmentFeeType { get; set; }

        [Name("shipment-fee-amount")]
        public decimal? ShipmentFeeAmount { get; set; }

        [Name("order-fee-type")]
        public string OrderFeeType { get; set; }

        [Name("order-fee-amount")]
        public decimal? OrderFeeAmount { get; set; }

        [Name("fulfillment-id")]
        public string FulfillmentId { get; set; }

        [Name("posted-date")]
        public DateTime? PostedDate { get; set; }

        [Name("order-item-code")]
        public string OrderItemCode { get; set; }

        [Name("merchant-order-item-id")]
        public string MerchantOrderItemId { get; set; }

        [Name("merchant-adjustment-item-id")]
        public string MerchantAdjustmentItemId { get; set; }

        [Name("sku")]
        public string Sku { get; set; }

        /// <summary>
        /// Nullable int, so a row with no quantity is told apart from one with quantity zero.
        /// </summary>
        [Name("quantity-purchased")]
        public int? QuantityPurchased { get; set; }

        [Name("price-type")]
        public string PriceType { get; set; }

        /// <summary>
        /// Held as text, unlike the other amount columns, so this cell never fails conversion and
        /// must be parsed before any arithmetic.
        /// </summary>
        [Name("price-amount")]
        public string PriceAmount { get; set; }

        [Name("item-related-fee-type")]
        public string ItemRelatedFeeType { get; set; }

        /// <summary>
        /// Text as well, like PriceAmount, while the other fee amounts are decimal?.
        /// </summary>
        [Name("item-related-fee-amount")]
        public string ItemRelatedFeeAmount { get; set; }

        /// <summary>
        /// Nullable decimal, so a blank cell reads as null.
        /// </summary>
        [Name("misc-fee-amount")]
        public decimal? MiscFeeAmount { get; set; }

        [Name("other-fee-amount")]
        public decimal? OtherFeeAmount { get; set; }

        [Name("other-fee-reason-description")]
        public string OtherFeeReasonDescription { get; set; }

        [Name("promotion-id")]
        public string PromotionId { get; set; }

        [Name("promotion-type")]
        public string PromotionType { get; set; }

        [Name("promotion-amount")]
        public decimal? PromotionAmount { get; set; }

        [Name("direct-payment-type")]
        public string DirectPaymentType { get; set; }

        [Name("direct-payment-amount")]
        public decimal? DirectPaymentAmount { get; set; }

        [Name("other-amount")]
        public decimal? OtherAmount { get; set; }
    }
}
