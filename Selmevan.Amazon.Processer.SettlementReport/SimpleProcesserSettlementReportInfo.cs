/*
 * Downloads one settlement report, named by the report id in the task parameters, into a per-shop,
 * time-stamped text file. It reads that file as tab-separated rows, drops the last three and hands
 * the rest to SettlementReportService.AddList. The file is written through the request stream,
 * closed, reopened for reading and deleted after saving. Exceptions are only logged; unlike the
 * report-list processor, this one does not requeue the task.
 */
using AppsettingsHelper;
using CsvHelper;
using CsvHelper.Configuration;
using Newtonsoft.Json;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Services.Processer;
using Selmevan.Amazon.Task.ProcesserBase;
using Dalreto.Amazon.Service.Config;
using Dalreto.Amazon.Service.Config.src.ReportService.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;


namespace Selmevan.Amazon.Processer.SettlementReport
{
    /// <summary>
    /// 根据报告id
    /// </summary>
    public class SimpleProcesserSettlementReportInfo : TaskProcesserBase
    {
        public string NextToken;
        public List<string> ReportIdList = new List<string>();
        public SimpleProcesserSettlementReportInfo(string queueName) : base(queueName)
        {
        }

        protected override void SaveData()
        {
            try
            {
                SettlementReportService settlementReportService = new SettlementReportService();
                if (null != mqTaskInfo)
                {
                    if (string.IsNullOrEmpty(mqTaskInfo.Task.ParamsString))
                        return;
                    // Carries the report id posted by the report-list processor.
                    var paramsData = JsonConvert.DeserializeObject<ReportViewData>(mqTaskInfo.Task.ParamsString);
                    //存放路径
                    string filePath = GetFilePath(mqTaskInfo.Shop.ShopName);
                    // FileMode.Create creates the file or truncates an existing one; GetReport
                    // writes the report body through this stream.
                    GetReportRequest request = new GetReportRequest()
                    {
                        Merchant = mqTaskInfo.Shop.SellerID,
                        MWSAuthToken = mqTaskInfo.Shop.RefreshToken,
                        ReportId = paramsData.ReportId,
                        Report = File.Open(filePath, FileMode.Create, FileAccess.ReadWrite)
                    };
                    GetReportResponse response;
                    try
                    {
                        response = MWSReportService.GetReport(request);
                    }
                    finally
                    {
                        // The write handle is closed before the same path is reopened for
                        // reading below, and also when GetReport throws.
                        request.Report.Close();
                    }
                    if (null != response)
                    {
                        if (response.IsSetGetReportResult())
                        {
                            // Reopening the path works because the finally block has already
                            // closed the write handle.
                            FileStream fileStream = File.OpenRead(filePath);
                            StreamReader streamReader = new StreamReader(fileStream);
                            List<SettlementReportV2ViewData> dataList = new List<SettlementReportV2ViewData>();
                            using (CsvReader csv = new CsvReader(streamReader, CultureInfo.InvariantCulture))
                            {
                                // CsvHelper applies this to both header names and property names,
                                // so property matching ignores case.
                                csv.Configuration.PrepareHeaderForMatch = (string header, int index) => header.ToLower();
                                csv.Configuration.Delimiter = "\t";
                                // With these three handlers set to null, bad fields, headers that
                                // match no property and rows that lack a field no longer throw.
                                csv.Configuration.BadDataFound = null;
                                csv.Configuration.HeaderValidated = null;
                                csv.Configuration.MissingFieldFound = null;
                                // Every row is read first, because the last three can only be
                                // found once the count is known. For example, 10 rows give
                                // RemoveRange(7, 3), 2 rows give RemoveRange(0, 2) and 0 rows give
                                // RemoveRange(0, 0).
                                var records = csv.GetRecords<SettlementReportV2ViewData>().ToList();
                                // 删除最后三行 (all rows when there are fewer)
                                records.RemoveRange(Math.Max(records.Count - 3, 0), Math.Min(records.Count, 3));

                        settlementReportService.AddList(records, mqTaskInfo.Shop.ShopId, request.ReportId, ServerName);
                            }
                            fileStream.Close();
                            // This is reached only if parsing and saving succeed; an exception
                            // skips straight to the catch.
                            File.Delete(filePath);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                OperationsLogs logs = new OperationsLogs()
                {
                    Content = e.Message + e.StackTrace,
                    CreateTime = DateTime.Now,
                    ShopName = mqTaskInfo.Shop.ShopName,
                    Type = 5,
                    TaskName = mqTaskInfo.TaskType.TaskName,
                    TaskParam = mqTaskInfo.Task.ParamsString
                };
                DatabaseLogService.Save(logs);
            }
        }
        /// <summary>
        /// 获取报告文件夹路径
        /// </summary>
        /// <param name="shopName"></param>
        /// <returns></returns>
        private string GetFilePath(string shopName)
        {
            // Reports are grouped in one folder per day under the configured Report:Path, for
            // example <Report:Path>/20210305.
            string folderPath = Path.Combine(Appsettings.Instance.GetByKey("Report:Path"), DateTime.Now.ToString("yyyyMMdd"));
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            // For shop "ShopA" at 14:30:05, the name is ShopA__ followed by the 14-digit timestamp
            // ending in 143005, plus .txt. Two calls for the same shop within the same second
            // return the same path.
            return Path.Combine(folderPath, shopName + "__" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt");
        }
        /// <summary>
        /// Left empty because this step ends the chain and posts no further tasks.
        /// </summary>
        protected override void SetMQData()
        {
        }
    }




}
