/*
 * Maps one row of the all-listings report onto a plain object through CsvHelper: each property
 * with a Name attribute takes the column whose header matches that text exactly. Every report
 * column is held as a string, so no cell can fail type conversion while reading. ShopID and
 * ShopName, and CreateDate and ServerName below, have no Name attribute, so CsvHelper looks them
 * up by property name rather than by a report header.
 */
using CsvHelper.Configuration.Attributes;
using System;

namespace Selmevan.Amazon.Entity.Report
{
    public class AllListingsRepost
    {
        /// <summary>
        /// No Name attribute, so CsvHelper matches this by its property name rather than by a
        /// report column.
        /// </summary>
        public int ShopID { get; set; }

        public string ShopName { get; set; }

        [Name("item-name")]
        public string ItemName { get; set; }

        [Name("item-description")]
        public string ItemDescription { get; set; }

        [Name("listing-id")]
        public string ListingId { get; set; }

        [Name("seller-sku")]
        public string SellerSku { get; set; }

        /// <summary>
        /// Kept as text, so any arithmetic needs an explicit parse first, and an empty cell stays
        /// an empty string instead of failing conversion.
        /// </summary>
        [Name("price")]
        public string Price { get; set; }

        /// <summary>
        /// Text, like Price, so a blank quantity does not raise an error while reading.
        /// </summary>
        [Name("quantity")]
        public string Quantity { get; set; }

        /// <summary>
        /// Raw date text from the report; nothing here converts it to a date.
        /// </summary>
        [Name("open-date")]
        public string OpenDate { get; set; }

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
        /// asin1 to asin3 are three separate columns, so each ASIN lands in its own property and no
        /// list is built.
        /// </summary>
        [Name("asin1")]
        public string Asin1 { get; set; }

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
        /// Header text contains a hyphen, which a C# identifier cannot contain, so the attribute is
        /// what binds this column.
        /// </summary>
        [Name("add-delete")]
        public string AddDelete { get; set; }

        [Name("pending-quantity")]
        public string PendingQuantity { get; set; }

        [Name("fulfillment-channel")]
        public string FulfillmentChannel { get; set; }

        [Name("merchant-shipping-group")]
        public string MerchantShippingGroup { get; set; }

        /// <summary>
        /// Active/Inactive/Incomplete
        /// </summary>
        [Name("status")]
        public string Status { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 服务器
        /// </summary>
        public string ServerName { get; set; }
    }
}
