/*
 * Defines small classes that carry task and report state, most of them deriving from ViewDataBase
 * and so carrying a NextToken string. The report classes build from a shared base of type, Guid
 * and times to step-specific data: request ID lists for steps two and three, and a single report
 * ID for step four. SettlementReportViewData and ReportViewData stand alone without NextToken, and
 * the last two classes extend request types from another namespace.
 */
using System;
using System.Collections.Generic;

namespace Selmevan.Amazon.Entity
{
    public class ViewDataBase
    {
        public string NextToken { get; set; }
    }

    public class ProcesserTaskTypeViewData : ViewDataBase
    {
        /// <summary>
        /// StarTime and EndTime are both nullable, so either bound may be left unset; IsRepair is
        /// nullable too, which gives it three states.
        /// </summary>
        public DateTime? StarTime { get; set; }

        public DateTime? EndTime { get; set; }

        public bool? IsRepair { get; set; }
    }

    public class ShopInfoDetailViewData : ViewDataBase
    {

        public string ShipmentId { get; set; }
    }

    /// <summary>
    /// Adds Status on top of ShipmentId and NextToken by inheriting ShopInfoDetailViewData.
    /// </summary>
    public class ShopInfoStatuViewData : ShopInfoDetailViewData
    {
        public string Status { get; set; }
    }

    public class OrderViewData : ViewDataBase
    {
        public string AmazonOrderId { get; set; }

        public long OrderId { get; set; }
        
        public string OrderStatus { get; set; }

        public DateTime PurchaseDate { get; set; }

        public string SalesChannel { get; set; }

        public string FulfillmentChannel { get; set; }
    }

    public class ReportBaseViewData : ViewDataBase
    {
        public string ReportType { get; set; }

        public string Guid { get; set; }

        public DateTime SubmitDate { get; set; }

        public DateTime CompleteDate { get; set; }
    }

    public class ReportStepTwoViewData: ReportBaseViewData
    {

        public List<string> ReportRequestIdList { get; set; }

    }

    /// <summary>
    /// Steps two and three hold the same ReportRequestIdList shape but stay distinct types; the
    /// list is not initialized, so it is null until set.
    /// </summary>
    public class ReportStepThreeViewData : ReportBaseViewData
    {

        public List<string> ReportRequestIdList { get; set; }
    }

    public class ReportStepFourViewData : ReportBaseViewData
    {

        public string ReportId { get; set; }
    }


    /// <summary>
    /// Not derived from ViewDataBase, so it has no NextToken; both bounds are nullable.
    /// </summary>
    public class SettlementReportViewData
    {
        public DateTime? AvailableFromDate { get; set; }
        public DateTime? AvailableToDate { get; set; }
    }

    public class ReportViewData
    {
        public string ReportId { get; set; }
    }

    /// <summary>
    /// These last two classes repeat the Guid, report type and times of ReportBaseViewData, because
    /// each already derives from its own request type.
    /// </summary>
    public class GetReportViewData : Selmevan.Amazon.Entity.AmazonApi.Report.GetReportRequest
    {
        public string Guid { get; set; }
        public string ReportType { get; set; }
        public DateTime SubmitDate { get; set; }
        public DateTime CompleteDate { get; set; }
    }

    public class GetReportDocumentViewData : Selmevan.Amazon.Entity.AmazonApi.Report.GetReportDocumentRequest
    {
        public string Guid { get; set; }
        public string ReportType { get; set; }
        public DateTime SubmitDate { get; set; }
        public DateTime CompleteDate { get; set; }
    }


}
