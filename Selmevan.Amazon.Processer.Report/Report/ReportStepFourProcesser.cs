/*
 * Downloads a finished report document and replaces the shop's stored rows for that report type
 * with the document's contents. SaveData deserializes a GetReportDocumentViewData, fetches a token
 * and asks the API for the document's download url and compression algorithm, then switches on the
 * report type. Each of the three handled types pairs a Get…Content method, which downloads the
 * rows, drops duplicates and stamps shop and server data, with a Save… method, which deletes the
 * shop's existing rows before inserting the new ones. An empty url or an unhandled type stores
 * nothing. SetMQData queues no further task, so this is the last step.
 */
using Newtonsoft.Json;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.AmazonApi;
using Selmevan.Amazon.Entity.AmazonApi.Report;
using Selmevan.Amazon.Entity.Report;
using Selmevan.Amazon.Service.RespApi;
using Selmevan.Amazon.Services.Processer;
using Selmevan.Amazon.Task.ProcesserBase;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selmevan.Amazon.Processer.Report.Report
{
    /// <summary>
    /// 报告第四步
    /// </summary>
    public class ReportStepFourProcesser : TaskProcesserBase
    {
        /// <summary>
        /// Single ReportService instance used for every delete and insert of this processer.
        /// </summary>
        private ReportService service = new ReportService();

        /// <summary>
        /// Report type of the current task; it is set before the try and picks the branch in the
        /// switch.
        /// </summary>
        private string reportType;

        public ReportStepFourProcesser(string queueName) : base(queueName)
        {
        }


        protected override void SaveData()
        {
            if (mqTaskInfo!=null)
            {
                if (string.IsNullOrEmpty(mqTaskInfo.Task.ParamsString))
                    return;
                var requestEntity=JsonConvert.DeserializeObject<GetReportDocumentViewData>(mqTaskInfo.Task.ParamsString);
                this.reportType = requestEntity.ReportType;
                try
                {
                    AmazonAccessTokenService amazonAccessTokenService = new AmazonAccessTokenService();
                    string accessToken = amazonAccessTokenService.GetAccessToken(mqTaskInfo.Shop.ShopName, mqTaskInfo.Shop.SellerID);
                    AmazonReportApiService amazonReportApiService = new AmazonReportApiService();
                    var resp=amazonReportApiService.GetReportDocument(new GetReportDocumentRequest()
                    {
                        EndpointUrl = requestEntity.EndpointUrl,
                        AccessToken = accessToken, 
                        Region = requestEntity.Region,
                        reportDocumentId=requestEntity.reportDocumentId,
                    });

                    // An empty url ends the task with nothing saved and no requeue.
                    if (!string.IsNullOrEmpty(resp.url))
                    {
                        // Matching is exact and case-sensitive; any other report type falls
                        // through, and nothing is downloaded or saved.
                        switch (reportType)
                        {
                            case "GET_MERCHANT_LISTINGS_ALL_DATA"://商品列表报告
                                SaveAllListings(mqTaskInfo.Shop.ShopId, GetAllListingsContent(resp.url, resp.compressionAlgorithm, mqTaskInfo.Shop.ShopId, mqTaskInfo.Shop.ShopName));
                                break;
                            case "GET_FBA_ESTIMATED_FBA_FEES_TXT_DATA"://FBA配送预估费用
                                SaveFBAFeePreview(mqTaskInfo.Shop.ShopId, GetFBAFeePreviewContent(resp.url, resp.compressionAlgorithm, mqTaskInfo.Shop.ShopId, mqTaskInfo.Shop.ShopName));
                                break;
                            case "GET_LEDGER_SUMMARY_VIEW_DATA"://日库存账本商品汇总的报告
                                SaveInventoryLedger(mqTaskInfo.Shop.ShopId, GetInventoryLedgerContent(resp.url, resp.compressionAlgorithm, mqTaskInfo.Shop.ShopId, mqTaskInfo.Shop.ShopName));
                                break;
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Any failure in the token lookup, document lookup, download or save requeues
                    // the whole task. A retry therefore starts again from GetReportDocument, and
                    // its save deletes the shop's rows again before inserting.
                    this.MQTaskService.AddTaskInfoToMQ(new List<MQTaskInfo>() { mqTaskInfo });
                    OperationsLogs logs = new OperationsLogs()
                    {
                        Content = ex.Message + ex.StackTrace,
                        CreateTime = DateTime.Now,
                        ShopName = mqTaskInfo.Shop.ShopName,
                        Type = 5,
                        TaskName = mqTaskInfo.TaskType.TaskName,
                        TaskParam = mqTaskInfo.Task.ParamsString
                    };
                    this.DatabaseLogService.Save(logs);
                }                     
            }

        }

      


        #region  报告数据获取
        /// <summary>
        /// 获取商品列表报告
        /// </summary>
        private List<AllListingsRepost> GetAllListingsContent(string url, string compressionAlgorithm, int shopID, string shopName)
        {
            AmazonReportApiService amazonReportApiService = new AmazonReportApiService();
            // The url and compression algorithm from GetReportDocument are passed straight on, and
            // the download comes back as AllListingsRepost rows.
            var lst = amazonReportApiService.DownloadAnalysis<AllListingsRepost>(url, compressionAlgorithm);
            var result = new List<AllListingsRepost>();
            var now = DateTime.Now;
            foreach (var item in lst)
            {
                // Keeps only the first row per seller SKU, ignoring case: rows "abc-1" then
                // "ABC-1" give one row, the first. Each Find scans every kept row, so the work
                // grows with the square of the row count. A null SellerSku on a kept row makes the
                // next Equals call throw, and the exception reaches SaveData's catch.
                if (result.Find(x => x.SellerSku.Equals(item.SellerSku, StringComparison.InvariantCultureIgnoreCase)) != null)
                {
                    continue;
                }
                item.ShopID = shopID;
                item.ShopName = shopName;
                // Every row of one download gets the same timestamp, taken once before the loop.
                item.CreateDate = now;
                item.ServerName = ServerName;
                result.Add(item);
            }

            return result;
        }



        /// <summary>
        /// 获取FBA配送预估费用
        /// </summary>
        private List<FBAFeePreviewReport> GetFBAFeePreviewContent(string url, string compressionAlgorithm, int shopID, string shopName)
        {
            AmazonReportApiService amazonReportApiService = new AmazonReportApiService();
            var lst = amazonReportApiService.DownloadAnalysis<FBAFeePreviewReport>(url, compressionAlgorithm);
            var result = new List<FBAFeePreviewReport>();
            var now = DateTime.Now;
            foreach (var item in lst)
            {
                // A row counts as a duplicate only when Sku, Fnsku and Asin all match, ignoring
                // case; two rows with the same Sku but different Asin are both kept.
                if (result.Find(x => x.Sku.Equals(item.Sku, StringComparison.InvariantCultureIgnoreCase)
                && x.Fnsku.Equals(item.Fnsku, StringComparison.InvariantCultureIgnoreCase)
                && x.Asin.Equals(item.Asin, StringComparison.InvariantCultureIgnoreCase)) != null)
                {
                    continue;
                }
                item.ShopID = shopID;
                item.ShopName = shopName;
                // One shared timestamp for the download, together with the shop and the server
                // name from the base class.
                item.CreateDate = now;
                item.ServerName = ServerName;
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// 获取FBA库存细分日报告
        /// </summary>
        private List<InventoryLedgerReport> GetInventoryLedgerContent(string url, string compressionAlgorithm, int shopID, string shopName)
        {
            AmazonReportApiService amazonReportApiService = new AmazonReportApiService();
            var lst = amazonReportApiService.DownloadAnalysis<InventoryLedgerReport>(url, compressionAlgorithm);
            var result = new List<InventoryLedgerReport>();
            var now = DateTime.Now;
            foreach (var item in lst)
            {
                // The key is the triple MSKU, FNSKU and ASIN compared without case, and the first
                // row for each key wins.
                if (result.Find(x => x.MSKU.Equals(item.MSKU, StringComparison.InvariantCultureIgnoreCase)
                && x.FNSKU.Equals(item.FNSKU, StringComparison.InvariantCultureIgnoreCase)
                && x.ASIN.Equals(item.ASIN, StringComparison.InvariantCultureIgnoreCase)) != null)
                {
                    continue;
                }
                item.ShopID = shopID;
                item.ShopName = shopName;
                item.CreateDate = now;
                item.ServerName = ServerName;
                result.Add(item);
            }
            return result;
        }
        #endregion

        #region 报告数据入库
        /// <summary>
        /// Replaces the shop's listings: the insert runs only if the delete of the shop's earlier
        /// rows reports success. Neither result is passed back, so SaveData neither logs nor
        /// requeues when one of them fails.
        /// </summary>
        private void SaveAllListings(int shopID, List<AllListingsRepost> requests)
        {
            if (!service.DeleteAllListingsReport(shopID))
            {
                return;
            }

            if (!service.AddAllListingsReport(requests))
            {
                return;
            }
        }

        /// <summary>
        /// Same delete-then-insert replacement for the shop's FBA fee rows, with the insert skipped
        /// when the delete reports failure.
        /// </summary>
        private void SaveFBAFeePreview(int shopID, List<FBAFeePreviewReport> requests)
        {
            if (!service.DeleteFBAFeePreviewReport(shopID))
            {
                return;
            }

            if (!service.AddFBAFeePreviewReport(requests))
            {
                return;
            }
        }

        /// <summary>
        /// Same delete-then-insert replacement for the shop's inventory ledger rows.
        /// </summary>
        private void SaveInventoryLedger(int shopID, List<InventoryLedgerReport> requests)
        {
            if (!service.DeleteInventoryLedgerReport(shopID))
            {
                return;
            }

            if (!service.AddInventoryLedgerReport(requests))
            {
                return;
            }
        }
        #endregion

        /// <summary>
        /// Nothing is queued once the document is stored.
        /// </summary>
        protected override void SetMQData()
        {
        }
    }
}
