/*
 * Holds one settlement summary for a shop. Its dates and total amount are nullable, so a
 * settlement lacking any of them can still be held, while an unset ShopID or CreateDate defaults
 * to 0 or DateTime.MinValue.
 */
using System;

namespace Selmevan.Amazon.Entity
{
    public class SettlementReport 
    {
        public string SettlementId { get; set; }
        public string ReportId { get; set; }
        public DateTime? SettlementStartDate { get; set; }
        public DateTime? SettlementEndDate { get; set; }
        public DateTime? DepositDate { get; set; }
        public decimal? TotalAmount { get; set; }
        public string Currency { get; set; }
        public int ShopID { get; set; }
        public DateTime CreateDate { get; set; }
        public string ServerName { get; set; }
    }
}
