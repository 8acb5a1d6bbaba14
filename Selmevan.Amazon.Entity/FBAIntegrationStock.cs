/*
 * Per-shop, per-SKU stock figures: warehouse, reserved, sellable and in-transit counts sit beside
 * Afn fulfillable and three inbound-stage counts, all plain ints with no derivation between them.
 */
using CsvHelper.Configuration.Attributes;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity
{
    public class FBAIntegrationStock
    {
        public string ShopName { get; set; }
        public string Sku { get; set; }
        /// <summary>
        /// 是否在售
        /// </summary>
        public bool IsOnSale { get; set; }
        /// <summary>
        /// 仓库库存
        /// </summary>
        public int WarehouseStock { get; set; }
        public int AfnFulfillableQuantity { get; set; }
        /// <summary>
        /// 预留库存
        /// </summary>
        public int AfnReservedQuantity { get; set; }
        /// <summary>
        /// 亚马逊待售数量
        /// </summary>
        public int SellableQuantity { get; set; }
        /// <summary>
        /// 运输中库存
        /// </summary>
        public int TransitStock { get; set; }
        /// <summary>
        /// Working, shipped and receiving inbound counts are kept apart; nothing here adds them
        /// into TransitStock.
        /// </summary>
        public int AfnInboundWorkingQuantity { get; set; }
        public int AfnInboundShippedQuantity { get; set; }
        public int AfnInboundReceivingQuantity { get; set; }


        /// <summary>
        /// A second SKU string beside Sku; the class sets no link between the two.
        /// </summary>
        public string TruncateSku { get; set; }
    }
}
