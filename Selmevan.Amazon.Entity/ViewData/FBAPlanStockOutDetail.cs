/*
 * One SKU line of an FBA stock-out plan: planned, locked and actually shipped quantities.
 */
namespace Selmevan.Amazon.Entity.ViewData
{
    public class FBAPlanStockOutDetail
    {
        /// <summary>
        /// 出库单号
        /// </summary>
        public string PlanNo { get; set; }
        /// <summary>
        /// MSKU and FNSKU are kept side by side, so a line can be matched by either code.
        /// </summary>
        public string MSKU { get; set; }
        public string FNSKU { get; set; }
        /// <summary>
        /// Plain int, so an unset quantity reads as zero.
        /// </summary>
        public int PlanQty { get; set; }
        /// <summary>
        /// 锁存量
        /// </summary>
        public int LockInvQty { get; set; }
        /// <summary>
        /// 实际出库数
        /// </summary>
        public int ActualShipmentQty { get; set; }
        /// <summary>
        /// Free text.
        /// </summary>
        public string Remark { get; set; }
    }
}
