/*
 * Row type for a listing report read through CsvHelper: each Name attribute binds a property to
 * the report's hyphenated header, so the Name string, not the property name, must match the file.
 * Every bound value, price and quantities included, stays a string, so no number or date
 * conversion happens on read.
 */
using CsvHelper.Configuration.Attributes;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity
{
    public class ListingReport
    {
        [Name("seller-sku")]
        public string SellerSku { get; set; }
        [Name("asin1")]
        public string Asin1 { get; set; }
        /// <summary>
        /// ShopID and ShopName carry no Name attribute, so no hyphenated report header fills them.
        /// </summary>
        public int ShopID { get; set; }
        public string ShopName { get; set; }
        [Name("item-name")]
        public string ItemName { get; set; }

        /// <summary>
        /// Each Name string must equal the report header exactly, such as "listing-id" here.
        /// </summary>
        [Name("listing-id")]
        public string ListingId { get; set; }
        /// <summary>
        /// 价格 
        /// </summary>
        [Name("price")]
        public string Price { get; set; }
        /// <summary>
        /// 数量 
        /// </summary>
        [Name("quantity")]
        public string Quantity { get; set; }
        /// <summary>
        /// 开放日期
        /// </summary>
        public DateTime? OpenDate { get; set; }
        [Name("image-url")]
        public string ImageUrl { get; set; }
        [Name("item-is-marketplace")]
        public string ItemIsMarketplace { get; set; }
        [Name("product-id-type")]
        public string ProductIdType { get; set; }
        [Name("zshop-shipping-fee")]
        public string ZshopShippingFee { get; set; }
        [Name("item-note")]
        public string ItemNote { get; set; }
        [Name("item-condition")]
        public string ItemCondition { get; set; }
        [Name("zshop-category1")]
        public string ZshopCategory1 { get; set; }
        [Name("zshop-browse-path")]
        public string ZshopBrowsePath { get; set; }
        [Name("zshop-storefront-feature")]
        public string ZshopStorefrontFeature { get; set; }
        /// <summary>
        /// Asin2 and Asin3 are further report columns beside Asin1, each kept as its own string.
        /// </summary>
        [Name("asin2")]
        public string Asin2 { get; set; }
        [Name("asin3")]
        public string Asin3 { get; set; }
        [Name("will-ship-internationally")]
        public string WillShipInternationally { get; set; }
        [Name("expedited-shipping")]
        public string ExpeditedShipping { get; set; }
        [Name("zshop-boldface")]
        public string ZshopBoldface { get; set; }
        [Name("product-id")]
        public string ProductId { get; set; }
        [Name("bid-for-featured-placement")]
        public string BidForFeaturedPlacement { get; set; }
        /// <summary>
        /// AddDelete is a nullable date with no Name attribute, unlike the string report columns
        /// around it.
        /// </summary>
        public DateTime? AddDelete { get; set; }
        /// <summary>
        /// Pending quantity stays a string, like Quantity, so blank report cells need no
        /// conversion.
        /// </summary>
        [Name("pending-quantity")]
        public string PendingQuantity { get; set; }
        [Name("fulfillment-channel")]
        public string FulfillmentChannel { get; set; }
        [Name("merchant-shipping-group")]
        public string MerchantShippingGroup { get; set; }
        [Name("status")]
        public string Status { get; set; }
        /// <summary>
        /// 导入时间
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// ServerName and CreateDate are unbound by any report header.
        /// </summary>
        public String ServerName { set; get; }
    }
}
