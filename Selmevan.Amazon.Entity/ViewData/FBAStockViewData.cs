/*
 * One SKU with a single stock count.
 */
namespace Selmevan.Amazon.Entity.ViewData
{
    public class FBAStockViewData
    {
        public string Sku { get; set; }

        public int StockNum { get; set; }
    }
}
