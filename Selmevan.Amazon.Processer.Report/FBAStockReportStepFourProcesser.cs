/*
 * Fetches a finished Amazon report document for one shop, parses it by report type and stores the
 * rows. SaveData reads the queued task's JSON parameters, gets an access token and asks for the
 * document's download URL. It then switches on ReportType to a Get...Content method, which
 * downloads and parses the rows, drops duplicate rows and stamps shop and server data on each. A
 * matching Save... method then writes the rows through the shared FBAStockService. Two report
 * types also collect SKUs whose first six characters are not an integer; these are saved as
 * platform channel SKUs and anomaly records. A request record is written after processing, any
 * exception requeues and logs the task, and SetMQData queues nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.Enums;
using Selmevan.Amazon.Entity.AmazonApi.Report;
using Selmevan.Amazon.Services.Processer;
using Selmevan.Amazon.Services.Processer.Erp;
using Selmevan.Amazon.Task.ProcesserBase;
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.Configuration.Attributes;
using System.IO.Compression;
using Newtonsoft.Json;
using Selmevan.Amazon.Entity.Report;
using Selmevan.Amazon.Entity.Report.FBA;
using System.Data.Common;
using System.Text.Json;
using System.Text.Json.Serialization;
using Selmevan.Amazon.Entity.ERP;
using Selmevan.Amazon.Service.RespApi;

namespace Selmevan.Amazon.Processer.Report
{
    public class FBAStockReportStepFourProcesser : TaskProcesserBase
    {
        /// <summary>
        /// Set from each task's parameters in SaveData and read only by its switch.
        /// </summary>
        private string reportType;
        public FBAStockReportStepFourProcesser(string queueName) : base(queueName)
        {
        }
        /// <summary>
        /// Shared by every Get/Save helper below. Inside SaveData's try block, a local also named
        /// service refers to the report API client instead, but the helpers still use this field.
        /// </summary>
        private FBAStockService service = new FBAStockService();
        /// <summary>
        /// Does nothing when there is no task or its ParamsString is empty. Deserialization runs
        /// before the try block, so a failure there is neither requeued nor logged here.
        /// </summary>
        protected override void SaveData()
        {
            var info = this.mqTaskInfo;
            if (info != null)
            {
                if (!string.IsNullOrEmpty(info.Task.ParamsString))
                {
                    GetReportDocumentViewData viewData = JsonConvert.DeserializeObject<GetReportDocumentViewData>(info.Task.ParamsString);
                    reportType = viewData.ReportType;

                    try
                    {
                        AmazonAccessTokenService accessTokenService = new AmazonAccessTokenService();
                        string accessToken = accessTokenService.GetAccessToken(info.Shop.ShopName, info.Shop.SellerID);

                        AmazonReportApiService service = new AmazonReportApiService();

                        GetReportDocumentRequest request = new GetReportDocumentRequest
                        {
                            EndpointUrl = viewData.EndpointUrl,
                            AccessToken = accessToken,
                            Region = viewData.Region,

                            reportDocumentId = viewData.reportDocumentId,
                        };

                        var response = service.GetReportDocument(request);
                        // With no URL, nothing is parsed and no request record is written.
                        if (!string.IsNullOrEmpty(response.url))
                        {
                            // Filled only by the unsuppressed-inventory and planning parsers, then
                            // read by both SavePlatformChannelSKU and SaveAnomalySKURecord.
                            List<AnomalySKURecord> anomalySKURecordList = new List<AnomalySKURecord>();
                            // Report types not listed here fall to default: no rows are saved, but
                            // the request record below is still added.
                            switch (reportType)
                            {
                                case "GET_FBA_MYI_UNSUPPRESSED_INVENTORY_DATA":
                                    var manageInventory = this.GetFBAManageInventoryContent(response.url, response.compressionAlgorithm,
                                        info.Shop.ShopId, info.Shop.ShopName, anomalySKURecordList);
                                    this.SaveFBAStock(info.Shop.ShopId, manageInventory);
                                    // This runs even when the list is empty and passes an empty
                                    // list on. SaveAnomalySKURecord, by contrast, returns early on
                                    // empty.
                                    this.SavePlatformChannelSKU(anomalySKURecordList);
                                    this.SaveAnomalySKURecord(anomalySKURecordList);
                                    break;
                                case "GET_FBA_INVENTORY_PLANNING_DATA":
                                    var manageInventoryHealth = this.GetFBAManageInventoryHealthContent(response.url, response.compressionAlgorithm,
                                        info.Shop.ShopId, info.Shop.ShopName, anomalySKURecordList);
                                    this.SaveFBAManageInventoryHealthReport(info.Shop.ShopId, manageInventoryHealth);
                                    this.SavePlatformChannelSKU(anomalySKURecordList);
                                    this.SaveAnomalySKURecord(anomalySKURecordList);
                                    break;
                                case "GET_FBA_ESTIMATED_FBA_FEES_TXT_DATA":
                                    this.SaveFBAFeePreview(info.Shop.ShopId, this.GetFBAFeePreviewContent(response.url, response.compressionAlgorithm,
                                        info.Shop.ShopId, info.Shop.ShopName));                                   
                                    break;
                                case "GET_EXCESS_INVENTORY_DATA":
                                    this.SaveFBAManageExcessInventory(info.Shop.ShopId, this.GetFBAManageExcessInventoryContent(response.url, response.compressionAlgorithm,
                                        info.Shop.ShopId, info.Shop.ShopName));
                                    break;
                                case "GET_FBA_FULFILLMENT_INVENTORY_HEALTH_DATA":
                                    this.SaveFBAInventoryHealthReport(info.Shop.ShopId, this.GetFBAInventoryHealthReportContent(response.url, response.compressionAlgorithm,
                                        info.Shop.ShopId, info.Shop.ShopName));
                                    break;
                                default:
                                    break;
                            }
                            //更新报告请求记录
                            FBAReportRequestRecordService fBAReportRequestRecordService = new FBAReportRequestRecordService();
                            // The Guid and the submit and complete dates come straight from the
                            // task parameters, and Status is always written as false.
                            fBAReportRequestRecordService.AddFBAReportRequestRecord(new FBAReportRequestRecord
                            {
                                ShopName = mqTaskInfo.Shop.ShopName,
                                FBAReportType = reportType,
                                Guid=viewData.Guid,
                                SubmitDate = viewData.SubmitDate,
                                CompleteDate = viewData.CompleteDate,
                                Status=false
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        //添加到队列等待执行
                        MQTaskService.AddTaskInfoToMQ(new List<Selmevan.Amazon.Entity.MQTaskInfo> { info }, "/");
                        //插入到日志表
                        OperationsLogs operationLog = new OperationsLogs
                        {
                            Content = ex.Message + ex.StackTrace,
                            CreateTime = DateTime.Now,
                            ShopName = mqTaskInfo.Shop.ShopName,
                            Type = (int)LogType.BackstageLog,
                            TaskName = mqTaskInfo.TaskType.TaskName,
                            TaskParam = mqTaskInfo.Task.ParamsString,
                        };
                        // Any failure after some saves have already finished still requeues the
                        // whole task, so a retry processes the document again from the start.
                        DatabaseLogService.Save(operationLog);
                    }
                }
            }
        }

        #region FBAManageInventory
        /// <summary>
        /// InvalidStock is looked up from the shop's base data by exact, case-sensitive SKU
        /// equality. Duplicate rows, by contrast, are detected ignoring case. Each row is checked
        /// against all rows kept so far, so the work grows with the square of the row count.
        /// </summary>
        private List<FBAManageInventory> GetFBAManageInventoryContent(string url, string compressionAlgorithm, int shopID, string shopName,
            List<AnomalySKURecord> anomalySKURecordList)
        {
            List<Entity.ViewData.FBAStockReportBaseViewData>  fBAStockReportBaseViewDataList = service.GetFBAStockReportBaseDateList(shopID);
            AmazonReportApiService amazonReportApiService = new AmazonReportApiService();
            var list = amazonReportApiService.DownloadAnalysis<FBAManageInventory>(url, compressionAlgorithm);

            List<FBAManageInventory> result = new List<FBAManageInventory>();
            DateTime now = DateTime.Now;
            foreach (var item in list)
            {
                // The first row for each Sku/Fnsku/Asin triple wins, ignoring case. For example, a
                // row "ab1" after "AB1" with the same FNSKU and ASIN is skipped.
                if (result.Find(x => x.Sku.Equals(item.Sku, StringComparison.InvariantCultureIgnoreCase)
                && x.Fnsku.Equals(item.Fnsku, StringComparison.InvariantCultureIgnoreCase)
                && x.Asin.Equals(item.Asin, StringComparison.InvariantCultureIgnoreCase)) != null)
                {
                    continue;
                }

                // When no base row has this SKU, InvalidStock is left null.
                var fBAStockReportBaseViewData = fBAStockReportBaseViewDataList.Find(x=>x.Sku ==item.Sku);
                var fBAManageInventory = item;
                fBAManageInventory.ShopID = shopID;
                fBAManageInventory.ShopName = shopName;
                fBAManageInventory.CreateDate = now;
                fBAManageInventory.ServerName = ServerName;
                fBAManageInventory.InvalidStock = fBAStockReportBaseViewData?.InvalidStock;
                // For example, "123456-X" gives TruncateSku "123456", which parses, so there is no
                // anomaly. "ABC123X" gives "ABC123", which fails to parse and is recorded.
                // int.TryParse also accepts a leading sign or spaces, so "-12345" counts as
                // numeric.
                if (item.Sku.Length >= 6)
                {
                    fBAManageInventory.TruncateSku = item.Sku.Substring(0, 6);
                    int temp;
                    if (!int.TryParse(fBAManageInventory.TruncateSku, out temp))
                    {
                        anomalySKURecordList.Add(new AnomalySKURecord()
                        {
                            SKU = item.Sku,
                            ShopName = shopName,
                            Asin = item.Asin
                        });
                    }
                }
                else
                {
                    // A SKU shorter than six characters is kept whole and always recorded as an
                    // anomaly, even when it is all digits, such as "12345".
                    fBAManageInventory.TruncateSku = item.Sku;
                    anomalySKURecordList.Add(new AnomalySKURecord()
                    {
                        SKU = item.Sku,
                        ShopName = shopName,
                        Asin = item.Asin
                    });
                }
                result.Add(fBAManageInventory);
            }
            return result;
        }

        /// <summary>
        /// Unlike the fee, excess and health saves, nothing is deleted first here. How existing
        /// rows are treated is decided inside AddFBAManageInventory.
        /// </summary>
        private void SaveFBAStock(int shopID, List<FBAManageInventory> requests)
        {                       
            service.AddFBAManageInventory(requests, shopID);                                           
        }        
        #endregion

        #region FBAManageInventoryHealthReport
        /// <summary>
        /// Uses the same duplicate rule and the same six-character anomaly rule as the inventory
        /// parser. It sets no TruncateSku and no InvalidStock.
        /// </summary>
        private List<FBAManageInventoryHealthReport> GetFBAManageInventoryHealthContent(string url, string compressionAlgorithm, int shopID, string shopName,
            List<AnomalySKURecord> anomalySKURecordList)
        {
            AmazonReportApiService amazonReportApiService = new AmazonReportApiService();
            var list = amazonReportApiService.DownloadAnalysis<FBAManageInventoryHealthReport>(url, compressionAlgorithm);
            List<FBAManageInventoryHealthReport> result = new List<FBAManageInventoryHealthReport>();
            DateTime now = DateTime.Now;
            foreach (var item in list)
            {
                if (result.Find(x => x.Sku.Equals(item.Sku, StringComparison.InvariantCultureIgnoreCase)
                && x.Fnsku.Equals(item.Fnsku, StringComparison.InvariantCultureIgnoreCase)
                && x.Asin.Equals(item.Asin, StringComparison.InvariantCultureIgnoreCase)) != null)
                {
                    continue;
                }

                var fBAManageInventoryHealthReport = item;
                fBAManageInventoryHealthReport.ShopID = shopID;
                fBAManageInventoryHealthReport.ShopName = shopName;
                fBAManageInventoryHealthReport.CreateDate = now;
                fBAManageInventoryHealthReport.ServerName = ServerName;
                // The test is identical to the inventory parser's: the first six characters must
                // parse as an int, or the SKU is recorded.
                if (item.Sku.Length >= 6)
                {
                    int temp;
                    if (!int.TryParse(item.Sku.Substring(0, 6), out temp))
                    {
                        anomalySKURecordList.Add(new AnomalySKURecord()
                        {
                            SKU = item.Sku,
                            ShopName = shopName,
                            Asin = item.Asin
                        });
                    }
                }
                else
                {
                    anomalySKURecordList.Add(new AnomalySKURecord()
                    {
                        SKU = item.Sku,
                        ShopName = shopName,
                        Asin = item.Asin
                    });
                }
                result.Add(fBAManageInventoryHealthReport);
            }
            return result;
        }
        private void SaveFBAManageInventoryHealthReport(int shopID, List<FBAManageInventoryHealthReport> requests)
        {
            service.AddFBAManageInventoryHealthReport(requests, shopID);
        }
        #endregion

        #region FBAFeePreviewReport
        /// <summary>
        /// Duplicate rows are dropped and shop data is stamped, but the SKU is not checked and no
        /// anomalies are recorded for this report.
        /// </summary>
        private List<FBAFeePreviewReport> GetFBAFeePreviewContent(string url, string compressionAlgorithm, int shopID, string shopName)
        {
            AmazonReportApiService amazonReportApiService = new AmazonReportApiService();
            var list = amazonReportApiService.DownloadAnalysis<FBAFeePreviewReport>(url, compressionAlgorithm);
            List<FBAFeePreviewReport> result = new List<FBAFeePreviewReport>();
            DateTime now = DateTime.Now;
            foreach (var item in list)
            {
                if (result.Find(x => x.Sku.Equals(item.Sku, StringComparison.InvariantCultureIgnoreCase)
              && x.Fnsku.Equals(item.Fnsku, StringComparison.InvariantCultureIgnoreCase)
              && x.Asin.Equals(item.Asin, StringComparison.InvariantCultureIgnoreCase)) != null)
                {
                    continue;
                }

                var fBAFeePreviewReport = item;
                fBAFeePreviewReport.ShopID = shopID;
                fBAFeePreviewReport.ShopName = shopName;
                fBAFeePreviewReport.CreateDate = now;
                fBAFeePreviewReport.ServerName = ServerName;
                result.Add(fBAFeePreviewReport);
            }
            return result;
        }
        /// <summary>
        /// Existing rows for the shop are deleted first. If the delete reports failure, the new
        /// rows are not added and the old rows stay. The add result is ignored, so a failed add
        /// after a successful delete leaves the shop with no fee rows.
        /// </summary>
        private void SaveFBAFeePreview(int shopID, List<FBAFeePreviewReport> requests)
        {
            if (!service.DeleteFBAFeePreviewReport(shopID))
            {
                return;
            }
            if (!service.AddFBAFeePreviewReport(requests))
            {

            }
        }
        #endregion
                        
        #region GET_EXCESS_INVENTORY_DATA

        /// <summary>
        /// Duplicate rows are matched on MSKU/FNSKU/Asin, because this entity names its SKU columns
        /// differently.
        /// </summary>
        private List<Entity.FBAManageExcessInventory> GetFBAManageExcessInventoryContent(string url, string compressionAlgorithm, int shopID, string shopName)
        {
            AmazonReportApiService amazonReportApiService = new AmazonReportApiService();
            var list = amazonReportApiService.DownloadAnalysis<Entity.FBAManageExcessInventory>(url, compressionAlgorithm);
            List<Entity.FBAManageExcessInventory> result = new List<Entity.FBAManageExcessInventory>();
            DateTime now = DateTime.Now;
            foreach (var item in list)
            {
                if (result.Find(x => x.MSKU.Equals(item.MSKU, StringComparison.InvariantCultureIgnoreCase)
                && x.FNSKU.Equals(item.FNSKU, StringComparison.InvariantCultureIgnoreCase)
                && x.Asin.Equals(item.Asin, StringComparison.InvariantCultureIgnoreCase)) != null)
                {
                    continue;
                }

                var fBAManageExcessInventory = item;
                fBAManageExcessInventory.ShopID = shopID;
                fBAManageExcessInventory.ShopName = shopName;
                fBAManageExcessInventory.CreateDate = now;
                fBAManageExcessInventory.ServerName = ServerName;
                result.Add(fBAManageExcessInventory);
            }
            return result;
        }

        /// <summary>
        /// Follows the same delete-then-add rule as the fee preview save, and the add result is
        /// likewise ignored.
        /// </summary>
        private void SaveFBAManageExcessInventory(int shopID, List<Entity.FBAManageExcessInventory> requests)
        {
            if (!service.DeleteFBAManageExcessInventory(shopID))
            {
                return;
            }
            if (!service.AddFBAManageExcessInventory(requests))
            {

            }
        }
        #endregion

        #region GET_FBA_FULFILLMENT_INVENTORY_HEALTH_DATA
        /// <summary>
        /// Sets TruncateSku but takes no anomaly list, so non-numeric SKUs in this report are not
        /// recorded.
        /// </summary>
        private List<FBAInventoryHealthReport> GetFBAInventoryHealthReportContent(string url, string compressionAlgorithm, int shopID, string shopName)
        {
            AmazonReportApiService amazonReportApiService = new AmazonReportApiService();
            var list = amazonReportApiService.DownloadAnalysis<FBAInventoryHealthReport>(url, compressionAlgorithm);
            List<FBAInventoryHealthReport> result = new List<FBAInventoryHealthReport>();
            DateTime now = DateTime.Now;
            foreach (var item in list)
            {
                if (result.Find(x => x.Sku.Equals(item.Sku, StringComparison.InvariantCultureIgnoreCase)
                && x.Fnsku.Equals(item.Fnsku, StringComparison.InvariantCultureIgnoreCase)
                && x.Asin.Equals(item.Asin, StringComparison.InvariantCultureIgnoreCase)) != null)
                {
                    continue;
                }

                var fBAInventoryHealthReport = item;
                fBAInventoryHealthReport.ShopID = shopID;
                fBAInventoryHealthReport.ShopName = shopName;
                fBAInventoryHealthReport.CreateDate = now;
                fBAInventoryHealthReport.ServerName = ServerName;
                // For example, "1234567" becomes "123456", and "AB" stays "AB".
                fBAInventoryHealthReport.TruncateSku = item.Sku.Length >= 6 ? item.Sku.Substring(0, 6) : item.Sku;
                result.Add(fBAInventoryHealthReport);
            }
            return result;
        }

        /// <summary>
        /// The delete must succeed before the add runs, and a failed add is not acted on.
        /// </summary>
        private void SaveFBAInventoryHealthReport(int shopID, List<FBAInventoryHealthReport> requests)
        {
            //删除
            if (!service.DeleteFBAInventoryHealthReport(shopID))
            {
                return;
            }
            //添加
            if (!service.AddFBAInventoryHealthReport(requests))
            {

            }                      
        }
        #endregion

        #region SavePlatformChannelSKU
        /// <summary>
        /// Each anomaly becomes one Amazon channel SKU: the SKU goes to MSKU, the shop name to
        /// AccountNo and the ASIN to ObjectKey. All entries share one creation time.
        /// </summary>
        private void SavePlatformChannelSKU(List<AnomalySKURecord> anomalySKURecordList)
        {
            DateTime now = DateTime.Now;
            List<PlatformChannelSKU> list = new List<PlatformChannelSKU>();
            foreach (var item in anomalySKURecordList)
            {
                list.Add(new PlatformChannelSKU
                {
                    MSKU = item.SKU,
                    Platform="Amazon",
                    AccountNo=item.ShopName,
                    ObjectKey=item.Asin,
                    CreateUser = "系统",
                    CreateDate=now,
                    IsCombinedShipping=false,
                });
            }
            PlatformChannelSKUService platformChannelSKUService = new PlatformChannelSKUService();
            platformChannelSKUService.AddPlatformChannelSKU(list);
        }
        #endregion

        #region SaveAnomalySKURecord
        /// <summary>
        /// An empty list skips the service call entirely.
        /// </summary>
        private void SaveAnomalySKURecord(List<AnomalySKURecord> anomalySKURecordList)
        {
            if (anomalySKURecordList.Count == 0)
            {
                return;
            }
            // This local shadows the FBAStockService field for the rest of the method.
            AnomalySKURecordService service = new AnomalySKURecordService();
            service.Add(anomalySKURecordList);
        }
        #endregion

        /// <summary>
        /// Empty, so this processor queues no follow-up task after SaveData.
        /// </summary>
        protected override void SetMQData()
        {
            
        }
    }
}
