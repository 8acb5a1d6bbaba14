/*
 * Drives the listing report pipeline over RabbitMQ; each public method takes at most one message
 * from its queue per call, so only repeated calls move a shop through all three stages. Every
 * stage reads the shop's cached token from Redis db 4 and passes on the same SettlementReportItem
 * JSON with one more id filled in. Errors are logged as operation logs of type 5, and in most
 * cases the message is published back to its own queue so a later call tries again.
 */
using AppsettingsHelper;
using Newtonsoft.Json;
using RabbitMQ.Client;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.AmazonApi.Report;
using Selmevan.Amazon.Entity.ViewData;
using Selmevan.Amazon.Services;
using Selmevan.Amazon.Services.Processer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selmevan.Amazon.Service.RespApi
{
    /// <summary>
    /// Listing report pipeline (V2), the twin of the settlement methods of AmazonReportApiService:
    /// one message a shop on ListingReportV2 (ListingReportV2PublisherJob) becomes a created report
    /// on ListingReportStatusV2, which is polled until done and then goes to ListingReportInfoV2,
    /// whose document replaces the shop's rows in ListingReport.
    /// </summary>
    public class AmazonListingApiService
    {
        /// <summary>
        /// Amazon report type sent with every request; GetDataFromDocuments parses this report's
        /// rows as ListingReportViewData.
        /// </summary>
        private const string ReportType = "GET_MERCHANT_LISTINGS_ALL_DATA";
        /// <summary>
        /// Opened on Redis db 4, where the shops' AmazonAccessTokenItem JSON is cached.
        /// </summary>
        RedisHelper redisHelper = null;
        RabbitUtil rabbitUtil = null;
        /// <summary>
        /// Reused for the create, status and document calls shared with the settlement pipeline.
        /// </summary>
        AmazonReportApiService reportApiService = null;
        ListingService service = null;
        DatabaseLogService logService = null;

        public AmazonListingApiService()
        {
            redisHelper = new RedisHelper(4);
            rabbitUtil = new RabbitUtil();
            reportApiService = new AmazonReportApiService();
            service = new ListingService();
            logService = new DatabaseLogService();
        }

        /// <summary>
        /// Takes one shop from ListingReportV2 and requests its listing report.
        /// </summary>
        public void SendListingReportItemToMQ()
        {
            // Declared outside the try so the catch can republish the raw message and log the shop
            // name.
            var msgData = string.Empty;
            string shopName = string.Empty;
            using (var connection = RabbitMqClientFactory.getConnectionFactory("/"))
            using (IModel channel = RabbitMqClientFactory.CreateModel(connection))
            {
                // Synchronous channel operations such as BasicGet give up after 5 seconds.
                channel.ContinuationTimeout = new TimeSpan(0, 0, 5);
                // autoAck false: the message stays with the broker until BasicAck, and it is
                // requeued if the channel closes first.
                BasicGetResult result = channel.BasicGet("ListingReportV2", false);
                try
                {
                    if (result != null)
                    {
                        msgData = Encoding.UTF8.GetString(result.Body.ToArray());
                        // All three listing queues reuse SettlementReportItem as their message
                        // shape.
                        var item = JsonConvert.DeserializeObject<SettlementReportItem>(msgData);
                        if (item != null)
                        {
                            shopName = item.shopName;
                            // Unlike the later stages, the token's expiry is not checked here.
                            var accessInfoItem = GetAccessTokenItem(item);
                            // As in the settlement twin, a shop with no cached token is consumed.
                            if (accessInfoItem == null)
                            {
                                return;
                            }
                            // marketplaceIds arrives comma separated, so "A,B" becomes the array
                            // ["A","B"].
                            var resp = reportApiService.CreateReport(new CreateReportRequest
                            {
                                EndpointUrl = item.url,
                                AccessToken = accessInfoItem.AccessToken,
                                Region = item.region,
                                reportType = ReportType,
                                marketplaceIds = item.marketplaceIds.Split(','),
                            });
                            // An empty reportId forwards nothing, and the finally block still
                            // acks, so the shop drops out until it is queued again.
                            if (!string.IsNullOrEmpty(resp.reportId))
                            {
                                // The status stage polls with this reportId.
                                item.reportId = resp.reportId;
                                rabbitUtil.publishMsg("ListingReportStatusV2", JsonConvert.SerializeObject(item));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A denied request is dropped for good; any other error puts the raw message
                    // back at the tail of the same queue before the ack in finally removes the
                    // original, leaving one copy.
                    if (!ex.Message.Contains("Access to requested resource is denied"))
                    {
                        rabbitUtil.publishMsg("ListingReportV2", msgData);
                    }
                    Log(ex, shopName, "SendListingReportItemToMQ", string.Empty);
                }
                finally
                {
                    // Runs on every path, including the early return and the catch, so a message
                    // once taken is always removed.
                    if (result != null)
                    {
                        channel.BasicAck(result.DeliveryTag, false);
                    }
                }
            }
        }

        /// <summary>
        /// Takes one created report from ListingReportStatusV2: still queued or in progress it goes
        /// back to that queue, done it goes to ListingReportInfoV2; cancelled or fatal it is dropped.
        /// </summary>
        public void GetListingReportStatus()
        {
            var shopName = string.Empty;
            var msgData = string.Empty;
            using (var connection = RabbitMqClientFactory.getConnectionFactory("/"))
            using (IModel channel = RabbitMqClientFactory.CreateModel(connection))
            {
                channel.ContinuationTimeout = new TimeSpan(0, 0, 5);
                BasicGetResult result = channel.BasicGet("ListingReportStatusV2", false);
                // Empty queue: nothing was taken, so there is nothing to ack.
                if (result == null)
                {
                    return;
                }
                try
                {
                    msgData = Encoding.UTF8.GetString(result.Body.ToArray());
                    var item = JsonConvert.DeserializeObject<SettlementReportItem>(msgData);
                    if (item != null)
                    {
                        shopName = item.shopName;
                        var accessInfoItem = GetAccessTokenItem(item);
                        // Left unacknowledged, so it is back on the queue when the channel closes.
                        if (accessInfoItem == null || accessInfoItem.AccessTokenExpiresData < DateTime.Now)
                        {
                            return;
                        }
                        var report = reportApiService.GetReport(new GetReportRequest
                        {
                            EndpointUrl = item.url,
                            AccessToken = accessInfoItem.AccessToken,
                            Region = item.region,
                            reportId = item.reportId,
                        });
                        // Still pending: the unchanged message goes back to the tail, so each pass
                        // through the queue polls the report once, with no delay of its own.
                        if (report.processingStatus == ProcessingStatusEnum.IN_QUEUE || report.processingStatus == ProcessingStatusEnum.IN_PROGRESS)
                        {
                            rabbitUtil.publishMsg("ListingReportStatusV2", msgData);
                        }
                        else if (report.processingStatus == ProcessingStatusEnum.DONE)
                        {
                            // The document stage downloads by this reportDocumentId.
                            item.reportDocumentId = report.reportDocumentId;
                            rabbitUtil.publishMsg("ListingReportInfoV2", JsonConvert.SerializeObject(item));
                        }
                    }
                    // Reached for every status; a CANCELLED or FATAL report, or a message that
                    // deserialises to null, is acked without being forwarded.
                    channel.BasicAck(result.DeliveryTag, false);
                }
                catch (Exception ex)
                {
                    // Acked first, then republished unless access was denied, so one copy remains
                    // for a retry.
                    channel.BasicAck(result.DeliveryTag, false);
                    if (!ex.Message.Contains("Access to requested resource is denied"))
                    {
                        rabbitUtil.publishMsg("ListingReportStatusV2", msgData);
                    }
                    Log(ex, shopName, "GetListingReportStatus", msgData);
                }
            }
        }

        /// <summary>
        /// Takes one done report from ListingReportInfoV2, downloads its document and replaces the
        /// shop's listing rows with it.
        /// </summary>
        public void GetDataFromDocuments()
        {
            var shopName = string.Empty;
            var msgData = string.Empty;
            using (var connection = RabbitMqClientFactory.getConnectionFactory("/"))
            using (IModel channel = RabbitMqClientFactory.CreateModel(connection))
            {
                channel.ContinuationTimeout = new TimeSpan(0, 0, 5);
                BasicGetResult result = channel.BasicGet("ListingReportInfoV2", false);
                if (result == null)
                {
                    return;
                }
                try
                {
                    msgData = Encoding.UTF8.GetString(result.Body.ToArray());
                    var item = JsonConvert.DeserializeObject<SettlementReportItem>(msgData);
                    if (item != null)
                    {
                        shopName = item.shopName;
                        var accessInfoItem = GetAccessTokenItem(item);
                        // As in the status stage, an early return leaves the message unacked, and
                        // it is requeued when the channel closes at the end of the using block.
                        if (accessInfoItem == null || accessInfoItem.AccessTokenExpiresData < DateTime.Now)
                        {
                            return;
                        }
                        var document = reportApiService.GetReportDocument(new GetReportDocumentRequest
                        {
                            EndpointUrl = item.url,
                            AccessToken = accessInfoItem.AccessToken,
                            Region = item.region,
                            reportDocumentId = item.reportDocumentId,
                        });
                        // Rows come from the document URL, with the compression algorithm the
                        // document reports passed along.
                        var reportData = reportApiService.DownloadAnalysis<ListingReportViewData>(document.url, document.compressionAlgorithm);
                        // Taken once so every row of the batch shares the same CreateDate.
                        var now = DateTime.Now;
                        // Read from the Servers:ServerName setting and stamped on each row.
                        var serverName = Appsettings.Instance.GetByKey("Servers:ServerName");
                        foreach (var row in reportData)
                        {
                            // "2016-04-25 01:12:15 PDT" keeps its first 19 characters, so the zone
                            // is dropped; null, empty or shorter text gives null.
                            row.OpenDate = ToDate(row.OpenDateStr);
                            row.AddDelete = ToDate(row.AddDeleteStr);
                            row.ShopID = item.shopId;
                            row.ShopName = item.shopName;
                            row.CreateDate = now;
                            row.ServerName = serverName;
                        }
                        // Add runs only when Delete reports success; a failure in Add lands in the
                        // catch, whose republish makes a later call delete and load the shop
                        // again.
                        if (service.Delete(item.shopId))
                        {
                            // Cast succeeds only if every row is a ListingReport; otherwise it
                            // throws InvalidCastException, which the catch handles.
                            service.Add(reportData.Cast<ListingReport>().ToList());
                        }
                    }
                    channel.BasicAck(result.DeliveryTag, false);
                }
                catch (Exception ex)
                {
                    channel.BasicAck(result.DeliveryTag, false);
                    // Unlike the first two stages, every error here is republished, including
                    // access denied.
                    rabbitUtil.publishMsg("ListingReportInfoV2", msgData);
                    Log(ex, shopName, "GetListingReportDocuments", msgData);
                }
            }
        }

        /// <summary>
        /// Returns null when nothing is cached under the key; shop "S1" with seller "X" reads
        /// "amazon_S1_X".
        /// </summary>
        private AmazonAccessTokenItem GetAccessTokenItem(SettlementReportItem item)
        {
            var accessInfo = redisHelper.Get("amazon_" + item.shopName + "_" + item.sellerID);
            return string.IsNullOrEmpty(accessInfo) ? null : JsonConvert.DeserializeObject<AmazonAccessTokenItem>(accessInfo);
        }

        /// <summary>
        /// The first 19 characters of "2016-04-25 01:12:15 PDT", as the MWS listing step reads them.
        /// </summary>
        private static DateTime? ToDate(string text)
        {
            // Convert.ToDateTime parses with the current culture; 19 characters that don't parse
            // throw FormatException, which the caller's catch handles.
            return string.IsNullOrEmpty(text) || text.Length < 19 ? null as DateTime? : Convert.ToDateTime(text.Substring(0, 19));
        }

        /// <summary>
        /// Content joins the message and the stack trace; Type is stored as 5 and TaskParam holds
        /// the raw message where one is given.
        /// </summary>
        private void Log(Exception ex, string shopName, string taskName, string taskParam)
        {
            logService.Save(new OperationsLogs
            {
                Content = ex.Message + ex.StackTrace,
                CreateTime = DateTime.Now,
                ShopName = shopName,
                Type = 5,
                TaskName = taskName,
                TaskParam = taskParam,
            });
        }
    }
}
