// Stand-in for the old MWS report client (Dalreto.Amazon.Service.Config.MWSReportService), whose
// endpoint no longer exists and which no package registry serves. It has only the calls the report
// processers make (the listing report steps one to four and the settlement reports) and answers them from the
// report data the seller-API stand-in uses: the folder named by the SELLERAPI_DATA environment
// variable, or else stubs/sellerapi/data under the repository root (the folder holding
// Backend.slnx, found by walking up from AppContext.BaseDirectory). That folder holds
//   reports.json                   a JSON list of reports (reportId, reportType, processingStatus,
//                                  marketplaceIds, sellerId, createdTime, processingEndTime,
//                                  dataStartTime, dataEndTime, reportDocumentId)
//   documents/<reportDocumentId>.txt  each report's body (tab-separated text)
//   documents/by_type/<reportType>.txt  the body a newly requested report of that type gets
// A seller is the request's Merchant (the shop's seller id); each call sees only that seller's
// reports. MWS ids map onto the data as: ReportRequestId = reportId, and the generated ReportId =
// reportDocumentId.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Dalreto.Amazon.Service.Config.src.ReportService.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dalreto.Amazon.Service.Config
{
    public static class MWSReportService
    {
        /// <summary>
        /// Reports per page of a list answer (the MWS default); further pages come by NextToken.
        /// </summary>
        private const int PageSize = 10;

        private static readonly object fileLock = new object();

        /// <summary>
        /// Adds a queued report request for the seller and returns its ReportRequestId.
        /// </summary>
        public static RequestReportResponse RequestReport(RequestReportRequest request)
        {
            CheckMerchant(request);
            if (string.IsNullOrEmpty(request.ReportType))
            {
                throw new ArgumentException("ReportType is required");
            }
            string reportId = UseReports(true, reports =>
            {
                long max = 0;
                foreach (var report in reports)
                {
                    long id;
                    if (long.TryParse((string)report["reportId"], out id) && id > max)
                    {
                        max = id;
                    }
                }
                string newId = (max + 1).ToString(CultureInfo.InvariantCulture);
                reports.Add(new JObject
                {
                    ["reportId"] = newId,
                    ["reportType"] = SpApiType(request.ReportType),
                    ["processingStatus"] = "IN_QUEUE",
                    ["marketplaceIds"] = new JArray(),
                    ["sellerId"] = request.Merchant,
                    ["createdTime"] = FormatTime(DateTime.UtcNow),
                });
                return newId;
            });
            return new RequestReportResponse
            {
                RequestReportResult = new RequestReportResult
                {
                    ReportRequestInfo = new ReportRequestInfo
                    {
                        ReportRequestId = reportId,
                        ReportProcessingStatus = MwsStatus("IN_QUEUE")
                    }
                }
            };
        }

        public static GetReportRequestListResponse GetReportRequestList(GetReportRequestListRequest request)
        {
            CheckMerchant(request);
            var query = new ListQuery
            {
                Kind = "ReportRequestList",
                Merchant = request.Merchant,
                Ids = request.ReportRequestIdList?.Id ?? new List<string>()
            };
            var result = new GetReportRequestListResult();
            FillRequestList(query, result);
            return new GetReportRequestListResponse { GetReportRequestListResult = result };
        }

        public static GetReportRequestListByNextTokenResponse GetReportRequestListByNextToken(GetReportRequestListByNextTokenRequest request)
        {
            CheckMerchant(request);
            var result = new GetReportRequestListByNextTokenResult();
            FillRequestList(ReadToken(request.NextToken, "ReportRequestList", request.Merchant), result);
            return new GetReportRequestListByNextTokenResponse { GetReportRequestListByNextTokenResult = result };
        }

        public static GetReportListResponse GetReportList(GetReportListRequest request)
        {
            CheckMerchant(request);
            var query = new ListQuery
            {
                Kind = "ReportList",
                Merchant = request.Merchant,
                Ids = request.ReportRequestIdList?.Id ?? new List<string>(),
                Types = request.ReportTypeList?.Type ?? new List<string>(),
                From = request.AvailableFromDate?.ToUniversalTime(),
                To = request.AvailableToDate?.ToUniversalTime()
            };
            var result = new GetReportListResult();
            FillReportList(query, result);
            return new GetReportListResponse { GetReportListResult = result };
        }

        public static GetReportListByNextTokenResponse GetReportListByNextToken(GetReportListByNextTokenRequest request)
        {
            CheckMerchant(request);
            var result = new GetReportListByNextTokenResult();
            FillReportList(ReadToken(request.NextToken, "ReportList", request.Merchant), result);
            return new GetReportListByNextTokenResponse { GetReportListByNextTokenResult = result };
        }

        /// <summary>
        /// Writes the body of the seller's report (ReportId = its reportDocumentId) to request.Report.
        /// </summary>
        public static GetReportResponse GetReport(GetReportRequest request)
        {
            CheckMerchant(request);
            if (request.Report == null)
            {
                throw new ArgumentException("Report stream is required");
            }
            bool known = UseReports(false, reports => SellerReports(reports, request.Merchant)
                .Any(r => (string)r["reportDocumentId"] == request.ReportId));
            if (!known || string.IsNullOrEmpty(request.ReportId) || Path.GetFileName(request.ReportId) != request.ReportId)
            {
                throw new InvalidOperationException("Report " + request.ReportId + " not found for merchant " + request.Merchant);
            }
            byte[] body = File.ReadAllBytes(Path.Combine(DataDirectory(), "documents", request.ReportId + ".txt"));
            request.Report.Write(body, 0, body.Length);
            request.Report.Flush();
            return new GetReportResponse { GetReportResult = new GetReportResult() };
        }

        /// <summary>
        /// The status of the seller's report requests (all of them when no ids are given), newest
        /// first. A queued request is processed when its status is asked for: it is done with the
        /// body of documents/by_type/&lt;reportType&gt;.txt, or cancelled when there is no such file.
        /// </summary>
        private static void FillRequestList(ListQuery query, GetReportRequestListResult result)
        {
            var page = UseReports(true, reports =>
            {
                var selected = SellerReports(reports, query.Merchant)
                    .Where(r => query.Ids.Count == 0 || query.Ids.Contains((string)r["reportId"]))
                    .OrderByDescending(r => ReadTime(r["createdTime"]) ?? DateTime.MinValue)
                    .Skip(query.Offset)
                    .ToList();
                var infos = new List<ReportRequestInfo>();
                foreach (var report in selected.Take(PageSize))
                {
                    if ((string)report["processingStatus"] == "IN_QUEUE")
                    {
                        Process(report);
                    }
                    string status = (string)report["processingStatus"];
                    infos.Add(new ReportRequestInfo
                    {
                        ReportRequestId = (string)report["reportId"],
                        ReportProcessingStatus = MwsStatus(status),
                        GeneratedReportId = status == "DONE" ? (string)report["reportDocumentId"] : null
                    });
                }
                result.NextToken = selected.Count > PageSize ? WriteToken(query, query.Offset + PageSize) : null;
                return infos;
            });
            result.ReportRequestInfo = page;
        }

        /// <summary>
        /// The seller's done reports that have a document, filtered by request ids, report types and
        /// the time they became available (from inclusive, to exclusive), newest first.
        /// </summary>
        private static void FillReportList(ListQuery query, GetReportListResult result)
        {
            var selected = UseReports(false, reports => SellerReports(reports, query.Merchant)
                .Where(r => (string)r["processingStatus"] == "DONE" && !string.IsNullOrEmpty((string)r["reportDocumentId"]))
                .Where(r => query.Ids.Count == 0 || query.Ids.Contains((string)r["reportId"]))
                .Where(r => query.Types.Count == 0 || query.Types.Any(t => SpApiType(t) == SpApiType((string)r["reportType"])))
                .Select(r => new { Report = r, Available = ReadTime(r["processingEndTime"]) ?? ReadTime(r["createdTime"]) })
                .Where(r => query.From == null || (r.Available != null && r.Available >= query.From))
                .Where(r => query.To == null || (r.Available != null && r.Available < query.To))
                .OrderByDescending(r => r.Available ?? DateTime.MinValue)
                .Skip(query.Offset)
                .ToList());
            result.ReportInfo = selected.Take(PageSize)
                .Select(r => new ReportInfo { ReportId = (string)r.Report["reportDocumentId"] })
                .ToList();
            result.NextToken = selected.Count > PageSize ? WriteToken(query, query.Offset + PageSize) : null;
        }

        private static void Process(JObject report)
        {
            string documents = Path.Combine(DataDirectory(), "documents");
            string byType = Path.Combine(documents, "by_type", SpApiType((string)report["reportType"]) + ".txt");
            if (File.Exists(byType))
            {
                string documentId = "DOC-" + (string)report["reportId"];
                File.Copy(byType, Path.Combine(documents, documentId + ".txt"), true);
                report["reportDocumentId"] = documentId;
                report["processingStatus"] = "DONE";
            }
            else
            {
                report["processingStatus"] = "CANCELLED";
            }
            report["processingEndTime"] = FormatTime(DateTime.UtcNow);
        }

        private static string MwsStatus(string status)
        {
            switch (status)
            {
                case "DONE":
                    return "_DONE_";
                case "IN_QUEUE":
                    return "_SUBMITTED_";
                case "IN_PROGRESS":
                    return "_IN_PROGRESS_";
                case "DONE_NO_DATA":
                    return "_DONE_NO_DATA_";
                default:
                    // CANCELLED, and FATAL, which MWS has no word for: the request ended without a report.
                    return "_CANCELLED_";
            }
        }

        /// <summary>
        /// MWS writes report types inside underscores (_GET_X_), the seller API without (GET_X).
        /// </summary>
        private static string SpApiType(string reportType)
        {
            return (reportType ?? "").Trim('_').ToUpperInvariant();
        }

        private static IEnumerable<JObject> SellerReports(JArray reports, string merchant)
        {
            return reports.OfType<JObject>().Where(r => (string)r["sellerId"] == merchant);
        }

        private static void CheckMerchant(ReportServiceRequest request)
        {
            if (request == null || string.IsNullOrEmpty(request.Merchant))
            {
                throw new ArgumentException("Merchant is required");
            }
        }

        private static DateTime? ReadTime(JToken value)
        {
            string text = (string)value;
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }

        private static string FormatTime(DateTime utc)
        {
            return utc.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The query of a list call and where its next page starts; a NextToken carries it.
        /// </summary>
        private class ListQuery
        {
            public string Kind { get; set; }

            public string Merchant { get; set; }

            public List<string> Ids { get; set; } = new List<string>();

            public List<string> Types { get; set; } = new List<string>();

            public DateTime? From { get; set; }

            public DateTime? To { get; set; }

            public int Offset { get; set; }
        }

        private static string WriteToken(ListQuery query, int offset)
        {
            var next = JsonConvert.DeserializeObject<ListQuery>(JsonConvert.SerializeObject(query));
            next.Offset = offset;
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(next)));
        }

        private static ListQuery ReadToken(string token, string kind, string merchant)
        {
            ListQuery query = null;
            try
            {
                query = JsonConvert.DeserializeObject<ListQuery>(Encoding.UTF8.GetString(Convert.FromBase64String(token ?? "")));
            }
            catch (FormatException)
            {
            }
            catch (JsonException)
            {
            }
            if (query == null || query.Kind != kind || query.Merchant != merchant)
            {
                throw new ArgumentException("Invalid NextToken");
            }
            return query;
        }

        /// <summary>
        /// Runs the action on the reports of reports.json, holding the file against other writers
        /// (the seller-API stand-in shares it); with write, a list the action changed is written back.
        /// </summary>
        private static T UseReports<T>(bool write, Func<JArray, T> action)
        {
            string path = Path.Combine(DataDirectory(), "reports.json");
            lock (fileLock)
            {
                for (int attempt = 0; ; attempt++)
                {
                    try
                    {
                        using (var stream = new FileStream(path, write ? FileMode.OpenOrCreate : FileMode.Open,
                            write ? FileAccess.ReadWrite : FileAccess.Read, write ? FileShare.None : FileShare.Read))
                        {
                            string text;
                            using (var reader = new StreamReader(stream, Encoding.UTF8, true, 4096, true))
                            {
                                text = reader.ReadToEnd();
                            }
                            JArray reports = new JArray();
                            if (!string.IsNullOrWhiteSpace(text))
                            {
                                using (var json = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
                                {
                                    reports = JArray.Load(json);
                                }
                            }
                            var before = reports.DeepClone();
                            T result = action(reports);
                            if (write && !JToken.DeepEquals(before, reports))
                            {
                                byte[] bytes = Encoding.UTF8.GetBytes(reports.ToString(Formatting.Indented));
                                stream.SetLength(0);
                                stream.Write(bytes, 0, bytes.Length);
                            }
                            return result;
                        }
                    }
                    catch (IOException) when (attempt < 50 && File.Exists(path))
                    {
                        Thread.Sleep(100);
                    }
                }
            }
        }

        private static string DataDirectory()
        {
            string dir = Environment.GetEnvironmentVariable("SELLERAPI_DATA");
            if (!string.IsNullOrEmpty(dir))
            {
                return dir;
            }
            for (var folder = new DirectoryInfo(AppContext.BaseDirectory); folder != null; folder = folder.Parent)
            {
                if (File.Exists(Path.Combine(folder.FullName, "Backend.slnx")))
                {
                    return Path.Combine(folder.FullName, "stubs", "sellerapi", "data");
                }
            }
            throw new DirectoryNotFoundException("Report data not found: set SELLERAPI_DATA or run inside the repository");
        }
    }
}
