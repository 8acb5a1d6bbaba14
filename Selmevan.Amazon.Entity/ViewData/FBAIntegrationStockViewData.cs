/*
 * Per-SKU stock split into warehouse and in-transit counts.
 */
namespace Selmevan.Amazon.Entity.ViewData
{
    /// <summary>
    /// Both counts are non-nullable ints, so a missing figure shows as zero.
    /// </summary>
    public class FBAIntegrationStockViewData
    {
        public string Sku { get; set; }

        public int WarehouseStock { get; set; }

        public int TransitStock { get; set; }
    }
}
