// Stand-in for the request and response models of the old MWS report client
// (namespace Dalreto.Amazon.Service.Config.src.ReportService.Model), which no package registry
// serves. Only the members the listing and settlement report processers use.
using System;
using System.Collections.Generic;
using System.IO;

namespace Dalreto.Amazon.Service.Config.src.ReportService.Model
{
    /// <summary>
    /// Fields every report call carries: the seller (Merchant) and its authorisation token.
    /// </summary>
    public abstract class ReportServiceRequest
    {
        public string MWSAuthToken { get; set; }

        public string Merchant { get; set; }
    }

    public class IdList
    {
        public List<string> Id { get; set; } = new List<string>();
    }

    public class TypeList
    {
        public List<string> Type { get; set; } = new List<string>();
    }

    public class ReportRequestInfo
    {
        public string ReportRequestId { get; set; }

        public string ReportProcessingStatus { get; set; }

        public string GeneratedReportId { get; set; }

        public bool IsSetReportRequestId()
        {
            return ReportRequestId != null;
        }

        public bool IsSetGeneratedReportId()
        {
            // An empty GeneratedReportId counts as unset in this stub; the library's IsSet methods
            // test only for null.
            return !string.IsNullOrEmpty(GeneratedReportId);
        }
    }

    public class ReportInfo
    {
        public string ReportId { get; set; }

        public bool IsSetReportId()
        {
            return ReportId != null;
        }
    }

    public class RequestReportRequest : ReportServiceRequest
    {
        public string ReportType { get; set; }
    }

    public class RequestReportResult
    {
        public ReportRequestInfo ReportRequestInfo { get; set; }
    }

    public class RequestReportResponse
    {
        public RequestReportResult RequestReportResult { get; set; }

        public bool IsSetRequestReportResult()
        {
            return RequestReportResult != null;
        }
    }

    public class GetReportRequestListRequest : ReportServiceRequest
    {
        public IdList ReportRequestIdList { get; set; }
    }

    public class GetReportRequestListByNextTokenRequest : ReportServiceRequest
    {
        public string NextToken { get; set; }
    }

    public class GetReportRequestListResult
    {
        public string NextToken { get; set; }

        public List<ReportRequestInfo> ReportRequestInfo { get; set; } = new List<ReportRequestInfo>();

        public bool IsSetNextToken()
        {
            // An empty NextToken counts as unset in this stub, unlike the library, where only null
            // does; callers that page while this is true stop on an empty token.
            return !string.IsNullOrEmpty(NextToken);
        }
    }

    public class GetReportRequestListByNextTokenResult : GetReportRequestListResult
    {
    }

    public class GetReportRequestListResponse
    {
        public GetReportRequestListResult GetReportRequestListResult { get; set; }

        public bool IsSetGetReportRequestListResult()
        {
            return GetReportRequestListResult != null;
        }
    }

    public class GetReportRequestListByNextTokenResponse
    {
        public GetReportRequestListByNextTokenResult GetReportRequestListByNextTokenResult { get; set; }

        public bool IsSetGetReportRequestListByNextTokenResult()
        {
            return GetReportRequestListByNextTokenResult != null;
        }
    }

    public class GetReportListRequest : ReportServiceRequest
    {
        public IdList ReportRequestIdList { get; set; }

        public TypeList ReportTypeList { get; set; }

        public DateTime? AvailableFromDate { get; set; }

        public DateTime? AvailableToDate { get; set; }
    }

    public class GetReportListByNextTokenRequest : ReportServiceRequest
    {
        public string NextToken { get; set; }
    }

    public class GetReportListResult
    {
        public string NextToken { get; set; }

        public List<ReportInfo> ReportInfo { get; set; } = new List<ReportInfo>();

        public bool IsSetNextToken()
        {
            // An empty NextToken counts as unset in this stub, unlike the library, where only null
            // does.
            return !string.IsNullOrEmpty(NextToken);
        }
    }

    public class GetReportListByNextTokenResult : GetReportListResult
    {
    }

    public class GetReportListResponse
    {
        public GetReportListResult GetReportListResult { get; set; }

        public bool IsSetGetReportListResult()
        {
            return GetReportListResult != null;
        }
    }

    public class GetReportListByNextTokenResponse
    {
        public GetReportListByNextTokenResult GetReportListByNextTokenResult { get; set; }

        public bool IsSetGetReportListByNextTokenResult()
        {
            return GetReportListByNextTokenResult != null;
        }
    }

    public class GetReportRequest : ReportServiceRequest
    {
        public string ReportId { get; set; }

        /// <summary>
        /// The stream the report body is written to; the caller opens and closes it.
        /// </summary>
        public Stream Report { get; set; }
    }

    public class GetReportResult
    {
    }

    public class GetReportResponse
    {
        public GetReportResult GetReportResult { get; set; }

        public bool IsSetGetReportResult()
        {
            return GetReportResult != null;
        }
    }
}
