namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// sku——FNSKU 的关系描述【作为 SKURelation 的子集】
    /// </summary>
    public class SkuRelationDetail
    {
        /// <summary>
        /// Pcr_percent gives this SKU's share within the parent relation.
        /// </summary>
        public int warehouse_id { set; get; }//发货仓库
        public string Pcr_product_sku { set; get; }//SKU
        public int Pcr_quantity { set; get; }//个数
        public decimal Pcr_percent { set; get; }//百分比
    }
}
