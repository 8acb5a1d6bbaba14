/*
 * Runs the last stage of the listing report pipeline: it downloads one finished report by its
 * ReportId into a local tab-delimited file, parses that file into ListingReport rows and writes
 * them to the database for the task's shop. SaveData opens the target file, lets GetReport write
 * the report body into it, closes the stream, and only then calls GetContent to read the same path
 * back before SaveListing stores the rows. Any exception in that path puts the same task back on
 * the queue unchanged and writes an operations log. SetMQData queues nothing, so the pipeline ends
 * here for this report.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using AppsettingsHelper;

using CsvHelper;


using Newtonsoft.Json;

using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.ViewData;
using Selmevan.Amazon.Services.Processer;
using Selmevan.Amazon.Task.ProcesserBase;

using Dalreto.Amazon.Service.Config;
using Dalreto.Amazon.Service.Config.src.ReportService.Model;

namespace Selmevan.Amazon.Processer.Report.Listing
{
    /// <summary>
    /// 第四步，解析文档，并保存到数据库
    /// </summary>
    public class ListingReportStepFourProcesser : TaskProcesserBase
    {
        /// <summary>
        /// One ListingService per processor instance; SaveListing uses it first to delete and then
        /// to add rows for a shop.
        /// </summary>
        ListingService service = new ListingService();
        public ListingReportStepFourProcesser(string queueName) : base(queueName) { }



        protected override void SaveData()
        {

            var taskInfo = mqTaskInfo;
            if (taskInfo == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(taskInfo.Task.ParamsString))
            {
                return;
            }
            // This runs before the try block, so a ParamsString that is not valid JSON throws out
            // of SaveData without reaching the requeue and logging below.
            var paramsData = JsonConvert.DeserializeObject<ReportStepFourViewData>(taskInfo.Task.ParamsString);
            try
            {


                // The path depends on the shop name and the current time to the second, so each
                // run writes a new file unless the same shop runs twice within one second.
                string filePath = GetFilePath(taskInfo.Shop.ShopName);

                // FileMode.Create empties any file already at the path, and GetReport writes the
                // downloaded report body into this stream.
                GetReportRequest request = new GetReportRequest
                {
                    MWSAuthToken = taskInfo.Shop.RefreshToken,
                    Merchant = taskInfo.Shop.SellerID,
                    ReportId = paramsData.ReportId,
                    Report = System.IO.File.Open(filePath, FileMode.Create, FileAccess.ReadWrite),
                };


                GetReportResponse response;
                try
                {
                    response = MWSReportService.GetReport(request);
                }
                finally
                {
                    // The stream must be closed before GetContent opens the same path for
                    // reading, and also when GetReport throws.
                    request.Report.Close();
                }
                // With no response or no result, nothing is parsed or saved, nothing is requeued
                // and nothing is logged; the downloaded file is left on disk.
                if (response != null)
                {
                    if (response.IsSetGetReportResult())
                    {


                        var data = GetContent(filePath, taskInfo.Shop.ShopId, taskInfo.Shop.ShopName);
                        SaveListing(taskInfo.Shop.ShopId, data);

                    }
                }



            }
            catch (Exception ex)
            {
                // Unlike steps two and three, this retry does not read or lower MaxErrorCount, so
                // a report that keeps failing keeps coming back.
                MQTaskService.AddTaskInfoToMQ(new List<MQTaskInfo> { taskInfo });
                OperationsLogs log = new OperationsLogs
                {
                    Content = ex.Message + ex.StackTrace,
                    CreateTime = DateTime.Now,
                    ShopName = this.mqTaskInfo.Shop.ShopName,
                    Type = 5,
                    TaskName = mqTaskInfo.TaskType.TaskName,
                    TaskParam = mqTaskInfo.Task.ParamsString
                };
                DatabaseLogService.Save(log);
            }


        }




        /// <summary>
        /// Replaces the shop's stored listings with the parsed rows. The rows are added only when
        /// service.Delete(shopId) returns true; on false they are discarded, and the old-file
        /// cleanup is skipped as well.
        /// </summary>
        private void SaveListing(int shopId, List<ListingReport> requests)
        {
            if (service.Delete(shopId) == false)
            {
                return;
            }
            service.Add(requests);
            // Cleanup runs only after a successful delete and add, so a download that fails to
            // save does not trigger ClearOldFilesProcesser.
            ClearOldFilesProcesser clearProcesser = new ClearOldFilesProcesser();
            clearProcesser.Delete();
        }



        /// <summary>
        /// Reads the whole tab-delimited report with CsvHelper into ListingReportViewData records,
        /// then copies each record field by field into a new ListingReport. Each row gets the given
        /// shop id and name and this server's name. The reader and file stream are closed in
        /// finally, even when parsing throws.
        /// </summary>
        private List<ListingReport> GetContent(string fileName, int shopId, string shopName)
        {
            var fileData = File.OpenRead(fileName);
            StreamReader reader = new StreamReader(fileData);
            var result = new List<ListingReport>();
            ListingReport entity = null;
            // Taken once, so every row from one file carries the same CreateDate.
            DateTime now = DateTime.Now;
            try
            {
                using var csvReader = new CsvReader(reader, System.Globalization.CultureInfo.InvariantCulture);

                // Header names are lowercased before they are matched to ListingReportViewData
                // members, so the capitalisation of the report's column names does not affect
                // matching.
                csvReader.Configuration.PrepareHeaderForMatch = (string header, int index) => header.ToLower();
                csvReader.Configuration.Delimiter = "\t";
                // Setting these three callbacks to null means bad fields, headers that fail
                // validation, and missing fields no longer throw. Rows still load, and the
                // affected members keep their default values.
                csvReader.Configuration.BadDataFound = null;
                csvReader.Configuration.HeaderValidated = null;
                csvReader.Configuration.MissingFieldFound = null;
                // ToList reads every record into memory before mapping begins.
                var records = csvReader.GetRecords<ListingReportViewData>().ToList();
                foreach (var item in records)
                {

                    entity = new ListingReport();

                    entity.SellerSku = item.SellerSku;
                    entity.Asin1 = item.Asin1;
                    entity.ItemName = item.ItemName;
                    entity.ListingId = item.ListingId;
                    entity.Price = item.Price;
                    entity.Quantity = item.Quantity;
                    // Only the first 19 characters are converted, which covers a date and a time
                    // to the second. For example, a 25-character value with a zone suffix keeps
                    // its first 19 characters, while an empty value or one shorter than 19
                    // characters, such as a date alone, gives null. Convert.ToDateTime throws on
                    // text it cannot parse, and that exception reaches the catch in SaveData.
                    entity.OpenDate = string.IsNullOrEmpty(item.OpenDateStr) ? null as DateTime? : (item.OpenDateStr.Length < 19 ? null as DateTime? : Convert.ToDateTime(item.OpenDateStr.Substring(0, 19)));
                    entity.ImageUrl = item.ImageUrl;
                    entity.ItemIsMarketplace = item.ItemIsMarketplace;
                    entity.ProductIdType = item.ProductIdType;
                    entity.ZshopShippingFee = item.ZshopShippingFee;
                    entity.ItemNote = item.ItemNote;
                    entity.ItemCondition = item.ItemCondition;
                    entity.ZshopCategory1 = item.ZshopCategory1;
                    entity.ZshopBrowsePath = item.ZshopBrowsePath;
                    entity.ZshopStorefrontFeature = item.ZshopStorefrontFeature;
                    entity.Asin2 = item.Asin2;
                    entity.Asin3 = item.Asin3;
                    entity.WillShipInternationally = item.WillShipInternationally;
                    entity.ExpeditedShipping = item.ExpeditedShipping;
                    entity.ZshopBoldface = item.ZshopBoldface;
                    entity.ProductId = item.ProductId;
                    entity.BidForFeaturedPlacement = item.BidForFeaturedPlacement;
                    // Parsed by the same 19-character rule as OpenDate.
                    entity.AddDelete = string.IsNullOrEmpty(item.AddDeleteStr) ? null as DateTime? : (item.AddDeleteStr.Length < 19 ? null as DateTime? : Convert.ToDateTime(item.AddDeleteStr.Substring(0, 19)));
                    entity.PendingQuantity = item.PendingQuantity;
                    entity.FulfillmentChannel = item.FulfillmentChannel;
                    entity.MerchantShippingGroup = item.MerchantShippingGroup;
                    entity.Status = item.Status;
                    entity.ShopID = shopId;
                    entity.ShopName = shopName;
                    entity.CreateDate = now;
                    entity.ServerName = ServerName;
                    result.Add(entity);
                }
            }
            finally
            {
                reader.Close();
                fileData.Close();
            }



            return result;

        }


        /// <summary>
        /// Returns the full path of a file that does not yet exist, in a folder named by today's
        /// date under Report:filePath. The folder is created if it is missing.
        /// </summary>
        private string GetFilePath(string shopName)
        {

            // Files are grouped into one folder per day under the configured Report:filePath.
            string dirPath = Path.Combine(Appsettings.Instance.GetByKey("Report:filePath"), DateTime.Now.ToString("yyyyMMdd"));
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }
            return Path.Combine(dirPath, shopName + "__ListingReport__" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt");
        }



        /// <summary>
        /// Empty because this is the final step.
        /// </summary>
        protected override void SetMQData()
        {
        }
    }

}
