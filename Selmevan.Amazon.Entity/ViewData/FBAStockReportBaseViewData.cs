/*
 * Minimal per-shop SKU record with an optional defective-stock count.
 */
namespace Selmevan.Amazon.Entity.ViewData
{
    public class FBAStockReportBaseViewData
    {
        public int ShopID { get; set; }
        public string Sku { get; set; }
        /// <summary>
        /// 残次品
        /// </summary>
        public int? InvalidStock { get; set; }
    }
}
