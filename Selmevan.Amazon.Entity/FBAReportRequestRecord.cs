/*
 * Tracks a single report request for a shop from submission to completion, with a bool Status and
 * a Guid kept as a string.
 */
using System;

namespace Selmevan.Amazon.Entity
{
    public class FBAReportRequestRecord
    {
        public string ShopName { get; set; }
        public string FBAReportType { get; set; }
        public string Guid { get; set; }
        public DateTime SubmitDate { get; set; }
        public DateTime CompleteDate { get; set; }
        public bool Status { get; set; }
    }
}
