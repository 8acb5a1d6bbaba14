/*
 * Pulls Amazon settlement reports into the database through a chain of queue steps, and also wraps
 * single Selling Partner report calls. RefreshConfigs renews each shop's access token and caches
 * it in Redis. PulishAmazonShop posts one message per shop onto a queue the caller names.
 * SendSettlementReportItemToMQ takes one message from "SettlementReportV2", looks up the first
 * settlement report that the list call returns and posts its ids to "SettlementReportInfoV2".
 * GetDataFromDocuments takes one message from that queue, downloads and parses the report file and
 * replaces the stored rows. Both consumers need the token that RefreshConfigs cached, and every
 * Selling Partner call is SigV4-signed and turns an error body into an exception.
 */
using AppsettingsHelper;
using CsvHelper;
using ICSharpCode.SharpZipLib.GZip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using RabbitMQ.Client;
using RestSharp;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.AmazonApi;
using Selmevan.Amazon.Entity.AmazonApi.Report;
using Selmevan.Amazon.Services;
using Selmevan.Amazon.Services.Processer;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Amazon.SellingPartnerAPIAA;

namespace Selmevan.Amazon.Service.RespApi
{
    /// <summary>
    /// Takes no locks and shares one instance of each helper, so every caller works on the same
    /// Redis, queue and data service objects.
    /// </summary>
    public class AmazonReportApiService
    {
        /// <summary>
        /// The Redis cache holds tokens under "amazon_{shopName}_{sellerID}". RefreshConfigs writes
        /// it, and both queue consumers read it back.
        /// </summary>
        RedisHelper redisHelper = null;
        RabbitUtil rabbitUtil = null;
        /// <summary>
        /// Data access for shops and settlement rows. RefreshConfigs edits the shop objects it
        /// returns from here and commits them with SaveChanges on this same instance.
        /// </summary>
        SettlementReportService service = null;
        DatabaseLogService logService = null;
        Logger logger = null;

        public AmazonReportApiService()
        {
            redisHelper = new RedisHelper(4);
            rabbitUtil = new RabbitUtil();
            service = new SettlementReportService();
            logService = new DatabaseLogService();
            // Only RefreshConfigs writes to this logger. The queue methods record their failures
            // as OperationsLogs rows through logService.
            logger = LogManager.GetLogger("AmazonConfigRefreshJob");
        }

        /// <summary>
        /// 刷新配置
        /// </summary>
        public void RefreshConfigs()
        {
            // Any exception from any shop (network failure, a missing JSON field, a failed save)
            // ends the whole loop and skips SaveChanges. Redis entries already written stay in
            // place, but the expiry times set on earlier shops are not saved.
            try
            {
                var client = new RestClient();

                // Only the shops this query returns are renewed. Each one is handled in turn with
                // a refresh-token grant.
                List<AmazonShop> amazonshopList = service.GetTimeoutAmazonShop();

                foreach (AmazonShop shop in amazonshopList)
                {
                    logger.Info(shop.ShopName + "开始更新");

                    var request = new RestRequest(AmazonConfig.TokenUrl, Method.POST);
                    request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                    request.AddParameter("grant_type", "refresh_token");
                    request.AddParameter("client_id", AmazonConfig.ClientID);
                    request.AddParameter("client_secret", AmazonConfig.Client_Secret);
                    request.AddParameter("refresh_token", shop.RefreshToken);
                    // The token call is not SigV4-signed. Only the client id, the secret and the
                    // shop's refresh token authenticate it.
                    IRestResponse response = client.Execute(request);
                    // A response other than 200 is skipped without logging. That shop keeps its
                    // old Redis entry and expiry time, and the loop moves on.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        JObject res = JObject.Parse(response.Content);
                        // GetValue returns null when a property is missing. Calling ToString or
                        // casting it then throws, which sends control to the catch block below.
                        string accessToken = res.GetValue("access_token").ToString();
                        int expiresIn = (int)res.GetValue("expires_in");
                        // The token is cached in Redis under "amazon_{ShopName}_{SellerID}", the
                        // key the queue consumers rebuild from the shop name.
                        string redisKey = "amazon_" + shop.ShopName + "_" + shop.SellerID;
                        // Expiry uses the local clock, the same clock GetDataFromDocuments
                        // compares against. For example, expires_in 3600 read at 10:00 gives an
                        // expiry of 11:00.
                        DateTime expiresTime = DateTime.Now.AddSeconds(expiresIn);
                        // An empty token is not cached, but the shop's expiry is still moved
                        // forward on the next step.
                        if (!string.IsNullOrEmpty(accessToken))
                        {
                            var accessTokenItem = new AmazonAccessTokenItem()
                            {
                                AccessToken = accessToken,
                                AccessTokenExpiresData = expiresTime
                            };
                            redisHelper.Set(redisKey, JsonConvert.SerializeObject(accessTokenItem));
                        }
                        // Only the tracked shop object changes here. Nothing reaches the database
                        // until the single SaveChanges after the loop.
                        shop.AccessTokenExpiresData = expiresTime;
                        logger.Info(shop.ShopName + "获得Token");
                    }
                }

                // One commit for all renewed shops.
                service.SaveChanges();

                logger.Info("全部更新完成");
            }
            catch (Exception ex)
            {
                // Errors are stored as database log rows, not sent to the logger.
                var queueOprLog = new OperationsLogs()
                {
                    Content = ex.Message + ex.StackTrace,
                    CreateTime = DateTime.Now,
                    ShopName = "RefreshConfigs",
                    Type = 5,
                    TaskName = "AmazonReportApiService",
                    TaskParam = "RefreshConfigs",
                };
                logService.Save(queueOprLog);
            }
        }

        /// <summary>
        /// 发布到MQ
        /// </summary>
        public void PulishAmazonShop(string queueName)
        {
            // Rows are grouped by shopId, so a shop listed once per marketplace becomes one
            // message. For example, rows (shop 7, A) and (shop 7, B) give one message with
            // marketplaceIds "A,B".
            var shopItems = service.GetAmazonShopsInfo().ToList();

            var shopgrouplists = shopItems.GroupBy(p => p.shopId).ToList();
            foreach (var shopGroup in shopgrouplists)
            {
                SettlementReportItem queueItem = new SettlementReportItem();

                IEnumerable<AmazonShopItem> ashopitems = shopGroup.AsEnumerable();
                // A group always has at least one row, so this is never null. Region, url, names
                // and refresh token all come from the group's first row.
                var ashopitem = ashopitems.FirstOrDefault();

                // Shops with an empty refresh token, or one shorter than 20 characters, get no
                // message.
                if (string.IsNullOrEmpty(ashopitem.refreshToken) || ashopitem.refreshToken.Length < 20)
                {
                    continue;
                }

                var marketplaceIdList = ashopitems.Select(p => p.marketplaceId).ToList();

                // reportId and reportDocumentId are sent empty. SendSettlementReportItemToMQ fills
                // them in when it posts to the next queue.
                rabbitUtil.publishMsg(queueName,
                    JsonConvert.SerializeObject(
                        new SettlementReportItem()
                        {
                            shopId = ashopitem.shopId,
                            reportId = "",
                            reportDocumentId = "",
                            region = ashopitem.region,
                            url = ashopitem.url,
                            shopName = ashopitem.shopName,
                            sellerID = ashopitem.sellerID,
                            marketplaceIds = string.Join(',', marketplaceIdList)
                        }));
            }
        }

        /// <summary>
        /// Handles at most one message per call, so a scheduler has to call it repeatedly to drain
        /// the queue. An empty queue makes the call a no-op.
        /// </summary>
        public void SendSettlementReportItemToMQ()
        {
            var msgData = string.Empty;
            var path = "/reports/2021-06-30/reports";
            string shopName = string.Empty;
            using (var connection = RabbitMqClientFactory.getConnectionFactory("/"))
            using (IModel channel = RabbitMqClientFactory.CreateModel(connection))
            {
                // Each broker round trip on this channel, such as the get and the ack, waits at
                // most 5 seconds for a reply.
                channel.ContinuationTimeout = new TimeSpan(0, 0, 5);
                // autoAck is false, so the message is acknowledged only in the finally block.
                // BasicGet returns null when the queue is empty.
                BasicGetResult result = channel.BasicGet("SettlementReportV2", false);
                try
                {
                    if (result != null)
                    {
                        IBasicProperties properties = result.BasicProperties;
                        var body = result.Body.ToArray();
                        msgData = Encoding.UTF8.GetString(body);
                        if (!string.IsNullOrEmpty(msgData))
                        {
                            var item = JsonConvert.DeserializeObject<SettlementReportItem>(msgData);
                            if (item != null)
                            {
                                shopName = item.shopName;


                                var redisKey = "amazon_" + item.shopName + "_" + item.sellerID;

                                // A missing key becomes an empty string. Deserializing that yields
                                // null, which leads to the early return below.
                                var accessInfo = redisHelper.Get(redisKey) ?? string.Empty;

                                var accessInfoItem = JsonConvert.DeserializeObject<AmazonAccessTokenItem>(accessInfo);

                                // Unlike GetDataFromDocuments, this check does not look at the
                                // expiry time. The return still runs the finally block, so the
                                // message is acknowledged and dropped.
                                if (accessInfoItem == null)
                                {
                                    return;
                                }

                                // The list is split only to be joined again on the same comma, so
                                // the query receives the message's string unchanged.
                                var marketplaceIds = item.marketplaceIds.Split(',').ToList();

                                var client = new RestClient(item.url);
                                IRestRequest request = new RestRequest(path, Method.GET);
                                request.AddHeader("x-amz-access-token", accessInfoItem.AccessToken);
                                request.AddQueryParameter("reportTypes", "GET_V2_SETTLEMENT_REPORT_DATA_FLAT_FILE");
                                // The search window runs from 60 days before today to today, as
                                // dates without a time.
                                request.AddQueryParameter("createdSince", DateTime.Now.AddDays(-60).ToString("yyyy-MM-dd"));
                                request.AddQueryParameter("createdUntil", DateTime.Now.ToString("yyyy-MM-dd"));
                                request.AddQueryParameter("marketplaceIds", string.Join(',', marketplaceIds));

                                // An API error throws into the catch block, which decides whether
                                // to queue the message again.
                                JObject res = GetJObjectRequest(client, request, item.region);
                                var reports = res.GetValue("reports").ToString();

                                // Only the first element of "reports" is used. An empty array
                                // posts nothing, and the message is still acknowledged.
                                var reportsJArray = (JArray)JsonConvert.DeserializeObject(reports);
                                var reportsEnumerator = reportsJArray.GetEnumerator();
                                if (reportsEnumerator.MoveNext())
                                {
                                    var reportJson = reportsEnumerator.Current.ToString();
                                    JObject report = JObject.Parse(reportJson);
                                    // If either property is missing, ToString on null throws. That
                                    // is handled like an API error and the message is queued
                                    // again.
                                    var reportDocumentId = report.GetValue("reportDocumentId").ToString();
                                    var reportId = report.GetValue("reportId").ToString();
                                    if (!string.IsNullOrEmpty(reportId))
                                    {
                                        rabbitUtil.publishMsg("SettlementReportInfoV2",
                                            JsonConvert.SerializeObject(
                                                new SettlementReportItem()
                                                {
                                                    shopId = item.shopId,
                                                    reportId = reportId,
                                                    reportDocumentId = reportDocumentId,
                                                    region = item.region,
                                                    url = item.url,
                                                    shopName = item.shopName,
                                                    sellerID = item.sellerID,
                                                    marketplaceIds = item.marketplaceIds
                                                }));
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Denied-access errors are not retried. Any other error posts the original
                    // message text back to the same queue, and the finally block then acknowledges
                    // the taken copy.
                    if (!ex.Message.Contains("Access to requested resource is denied"))
                    {
                        rabbitUtil.publishMsg("SettlementReportV2", msgData);
                    }
                    var queueOprLog = new OperationsLogs()
                    {
                        Content = ex.Message + ex.StackTrace,
                        CreateTime = DateTime.Now,
                        ShopName = shopName,
                        Type = 0,
                        TaskName = "SendSettlementReportItemToMQ",
                        TaskParam = string.Empty
                    };
                    logService.Save(queueOprLog);
                }
                finally
                {
                    //不管成功失败都确认消息
                    if (result != null)
                    {
                        // Also runs after the early return for a missing token, so that message is
                        // removed from the queue as well.
                        channel.BasicAck(result.DeliveryTag, false);
                    }
                }
            }
        }

        /// <summary>
        /// Handles at most one message per call from "SettlementReportInfoV2". Unlike
        /// SendSettlementReportItemToMQ, it acknowledges inside the try block and in the catch
        /// block, not in a finally block.
        /// </summary>
        public void GetDataFromDocuments()
        {
            var shopName = string.Empty;
            var msgData = string.Empty;
            // Declared outside the try block so the catch block can queue this item again and log
            // the shop and document id.
            SettlementReportItem item = null;
            BasicGetResult result = null;
            using (var connection = RabbitMqClientFactory.getConnectionFactory("/"))
            using (IModel channel = RabbitMqClientFactory.CreateModel(connection))
            {
                try
                {
                    channel.ContinuationTimeout = new TimeSpan(0, 0, 5);
                    result = channel.BasicGet("SettlementReportInfoV2", false);
                    if (result != null)
                    {
                        IBasicProperties properties = result.BasicProperties;
                        var body = result.Body.ToArray();
                        var message = Encoding.UTF8.GetString(body);
                        if (!string.IsNullOrEmpty(message))
                        {
                            var data = JsonConvert.DeserializeObject<SettlementReportItem>(message);
                            if (data != null)
                            {
                                item = data;
                                shopName = data.shopName;
                                // Holds the document id only so the catch block can put it in the
                                // log entry.
                                msgData = data.reportDocumentId;
                                var redisKey = "amazon_" + data.shopName + "_" + data.sellerID;

                                var accessInfo = redisHelper.Get(redisKey) ?? string.Empty;

                                var accessInfoItem = JsonConvert.DeserializeObject<AmazonAccessTokenItem>(accessInfo);

                                // A missing or expired token returns before the ack. The message
                                // stays unacknowledged until the channel closes at the end of the
                                // using block, and the broker then makes it available again.
                                if (accessInfoItem == null || accessInfoItem.AccessTokenExpiresData < DateTime.Now)
                                {
                                    return;
                                }

                                var path = $"/reports/2021-06-30/documents/{data.reportDocumentId}";
                                var client = new RestClient(data.url);
                                IRestRequest request = new RestRequest(path, Method.GET);
                                request.AddHeader("x-amz-access-token", accessInfoItem.AccessToken);

                                JObject res = GetJObjectRequest(client, request, data.region);

                                //获取URL地址
                                var url = res.GetValue("url").ToString();
                                // When the document reply has no compressionAlgorithm, this is an
                                // empty string and the file is read uncompressed.
                                var compressionAlgorithm = res.GetValue("compressionAlgorithm")?.ToString() ?? "";

                                var serverName = Appsettings.Instance.GetByKey("Servers:ServerName");

                                // A badly formed file throws here, before the delete-then-add
                                // step below, so the stored rows stay and the message is queued
                                // again.
                                var reportData = DownloadAnalysis<SettlementReportV2ViewData>(url, compressionAlgorithm);

                                // Stored rows for this reportId are deleted first, and the new
                                // rows are added only when Delete reports true. If it reports
                                // false, the parsed rows are discarded and the message is still
                                // acknowledged.
                                if (service.Delete(data.reportId))
                                {
                                    service.AddList(reportData, data.shopId, data.reportId, serverName);
                                }
                            }
                        }
                        // Reached on success, and also when the message body is empty or does not
                        // deserialize. In either case the message is removed.
                        channel.BasicAck(result.DeliveryTag, false);
                    }
                }
                catch (Exception ex)
                {
                    // The failed message is acknowledged before a copy is queued again. The retry
                    // is therefore a new message at the tail of the queue, not a redelivery of
                    // this one. When taking the message failed, there is nothing to acknowledge.
                    if (result != null)
                    {
                        channel.BasicAck(result.DeliveryTag, false);
                    }
                    //出现异常，将数据重新加入队列
                    MQTaskService mQTaskService = new MQTaskService();
                    // Re-queues the deserialized item through MQTaskService instead of the raw
                    // message text, unlike SendSettlementReportItemToMQ.
                    mQTaskService.AddTaskInfoToMQ("SettlementReportInfoV2", new List<SettlementReportItem>() { item });
                    var queueOprLog = new OperationsLogs()
                    {
                        Content = ex.Message + ex.StackTrace,
                        CreateTime = DateTime.Now,
                        ShopName = shopName,
                        Type = 5,
                        TaskName = "GetSettlementReportDocuments",
                        TaskParam = $"reportDocumentId：{msgData}"
                    };
                    logService.Save(queueOprLog);
                }
            }
        }

        /// <summary>
        /// Signs the request with SigV4 using the given region, the configured key pair and the
        /// client's host. Headers and query parameters are part of the signature, so they must be
        /// added before this is called.
        /// </summary>
        public JObject GetJObjectRequest(RestClient client, IRestRequest request, string region)
        {
            var aWSAuthenticationCredentials = new AWSAuthenticationCredentials();
            aWSAuthenticationCredentials.Region = region;
            aWSAuthenticationCredentials.AccessKeyId = AmazonConfig.AccessKeyID;
            aWSAuthenticationCredentials.SecretKey = AmazonConfig.SecretKey;

            AWSSigV4Signer signer = new AWSSigV4Signer(aWSAuthenticationCredentials);

            request = signer.Sign(request, client.BaseUrl.Host);

            IRestResponse response = client.Execute(request);

            // IsSuccessful covers any completed 2xx response. The body is parsed as a single JSON
            // object.
            if (response.IsSuccessful)
            {
                return JObject.Parse(response.Content);
            }
            else
            {
                // On failure, the message of the first API error is thrown. If the body holds no
                // error list, or an empty one, the transport error message is thrown instead.
                ErrorResponse errorResponse = JsonConvert.DeserializeObject<ErrorResponse>(response.Content);
                if (errorResponse?.errors?.Count > 0)
                {
                    throw new Exception(errorResponse.errors[0].message);
                }
                throw new Exception(response.ErrorMessage);
            }
        }

        /// <summary>
        /// For each distinct seller among the filtered shops, gets a token through
        /// AmazonAccessTokenService, requests an FBA fee estimate report, then polls it until it
        /// reaches a final status and fetches its document.
        /// </summary>
        public void Test()
        {
            var shops = service.GetAmazonShopsInfo().Where(f => f.sellerID == "YOUR_SELLER_ID").ToList();
            var sellerIDs = shops.Select(s => s.sellerID).Distinct().ToList();
            foreach (var sellerID in sellerIDs)
            {
                var amazonShop = shops.Find(f => f.sellerID == sellerID);
                AmazonAccessTokenService amazonAccessTokenService = new AmazonAccessTokenService();
                var accessToken = amazonAccessTokenService.GetAccessToken(amazonShop.shopName, sellerID);

                #region 获取预估FBA费用

                var reportType = "GET_FBA_ESTIMATED_FBA_FEES_TXT_DATA";

                var createParam = new CreateReportRequest()
                {
                    EndpointUrl = "https://sellingpartnerapi-na.amazon.com",
                    AccessToken = accessToken,
                    Region = "us-east-1",
                    reportType = reportType,
                    marketplaceIds = new[] { "ATVPDKIKX0DER" },
                };

                var startTime = DateTime.Today;
                // First day of the previous month, with endDate the last day of that month. For
                // example, any day in March gives the 1st of February through the last day of
                // February.
                var startDate = new DateTime(startTime.Year, startTime.Month, 1).AddMonths(-1);
                var endDate = startDate.AddMonths(1).AddDays(-1);

                #endregion

                var createResult = CreateReport(createParam);
                if (!string.IsNullOrEmpty(createResult.reportId))
                {
                    bool IsFinished = false;
                    // Polls GetReport back to back with no pause. The loop ends on CANCELLED or
                    // FATAL, or on DONE with a document id.
                    while (!IsFinished)
                    {
                        GetReportRequest getParam = new GetReportRequest()
                        {
                            EndpointUrl = createParam.EndpointUrl,
                            AccessToken = accessToken,
                            Region = createParam.Region,
                            reportId = createResult.reportId
                        };
                        var getResult = GetReport(getParam);
                        // CANCELLED and FATAL end the loop without fetching a document.
                        if (getResult.processingStatus == ProcessingStatusEnum.CANCELLED || getResult.processingStatus == ProcessingStatusEnum.FATAL)
                        {
                            IsFinished = true;
                            continue;
                        }
                        // Still processing, so the loop polls again.
                        if (getResult.processingStatus == ProcessingStatusEnum.IN_PROGRESS || getResult.processingStatus == ProcessingStatusEnum.IN_QUEUE)
                        {
                            continue;
                        }
                        if (getResult.processingStatus == ProcessingStatusEnum.DONE)
                        {
                            if (!string.IsNullOrEmpty(getResult.reportDocumentId))
                            {
                                GetReportDocumentRequest docParam = new GetReportDocumentRequest()
                                {
                                    EndpointUrl = createParam.EndpointUrl,
                                    AccessToken = accessToken,
                                    Region = createParam.Region,
                                    reportDocumentId = getResult.reportDocumentId,
                                };
                                // Fetching the document only checks that a url came back. The file
                                // itself is not downloaded here.
                                var docResult = GetReportDocument(docParam);
                                if (!string.IsNullOrEmpty(docResult.url))
                                {
                                    //获取URL地址
                                    var url = docResult.url;
                                }
                                IsFinished = true;
                            }
                        }
                    }
                }
            }
        }

        #region 报表相关

        /// <summary>
        /// Validates the request fields in order and throws on the first one that is missing, then
        /// posts a signed create-report call.
        /// </summary>
        public CreateReportResponse CreateReport(CreateReportRequest param)
        {
            if (string.IsNullOrEmpty(param.EndpointUrl))
            {
                throw new Exception("端点地址参数不能为空！");
            }
            else if (string.IsNullOrEmpty(param.AccessToken))
            {
                throw new Exception("AccessToken参数不能为空！");
            }
            else if (string.IsNullOrEmpty(param.Region))
            {
                throw new Exception("AWS区域参数不能为空！");
            }
            if (string.IsNullOrEmpty(param.reportType))
            {
                throw new Exception("报告类型参数不能为空！");
            }
            if (param.marketplaceIds == null || param.marketplaceIds.Length == 0)
            {
                throw new Exception("市场标识符列表参数不能为空！");
            }
            //路径
            string path = "/reports/2021-06-30/reports";
            //初始化链接
            RestClient client = new RestClient(param.EndpointUrl);
            //初始化请求
            IRestRequest request = new RestRequest(path, Method.POST);
            request.AddHeader("x-amz-access-token", param.AccessToken);
            //请求数据
            CreateReportRequest data = new CreateReportRequest();
            // Builds a fresh request object and copies only the fields that are set, so unset
            // optional fields keep the new object's defaults in the JSON body.
            if (!string.IsNullOrEmpty(param.reportType))
            {
                data.reportType = param.reportType;
            }
            if (param.marketplaceIds.Length > 0)
            {
                data.marketplaceIds = (from p in param.marketplaceIds select p).ToArray();
            }
            if (!string.IsNullOrEmpty(param.dataStartTime))
            {
                data.dataStartTime = param.dataStartTime;
            }
            if (!string.IsNullOrEmpty(param.dataEndTime))
            {
                data.dataEndTime = param.dataEndTime;
            }
            if (param.reportOptions != null)
            {
                data.reportOptions = param.reportOptions;
            }
            // The body is added before signing so that it is part of the SigV4 signature.
            request.AddJsonBody(JsonConvert.SerializeObject(data));
            //身份验证
            var aWSAuthenticationCredentials = new AWSAuthenticationCredentials();
            aWSAuthenticationCredentials.Region = param.Region;
            aWSAuthenticationCredentials.AccessKeyId = AmazonConfig.AccessKeyID;
            aWSAuthenticationCredentials.SecretKey = AmazonConfig.SecretKey;
            AWSSigV4Signer signer = new AWSSigV4Signer(aWSAuthenticationCredentials);
            request = signer.Sign(request, client.BaseUrl.Host);
            //发起请求
            IRestResponse response = client.Execute(request);
            // Only 202 Accepted counts as success. Any other status, including other 2xx codes,
            // goes to the error branch.
            if (response.StatusCode == HttpStatusCode.Accepted)
            {
                // The returned reportId is what GetReport takes to poll the status.
                return JsonConvert.DeserializeObject<CreateReportResponse>(response.Content);
            }
            else
            {
                // Any first API error message is thrown. If the body carries no errors, the
                // transport error message is thrown instead.
                ErrorResponse errorResponse = JsonConvert.DeserializeObject<ErrorResponse>(response.Content);
                if (errorResponse?.errors?.Count > 0)
                {
                    throw new Exception(errorResponse.errors[0].message);
                }
                throw new Exception(response.ErrorMessage);
            }
        }

        /// <summary>
        /// Same checks, signing and error handling as CreateReport, but with a GET on the single
        /// report path. Any 2xx response is accepted.
        /// </summary>
        public GetReportResponse GetReport(GetReportRequest param)
        {
            if (string.IsNullOrEmpty(param.EndpointUrl))
            {
                throw new Exception("端点地址参数不能为空！");
            }
            else if (string.IsNullOrEmpty(param.AccessToken))
            {
                throw new Exception("AccessToken参数不能为空！");
            }
            else if (string.IsNullOrEmpty(param.Region))
            {
                throw new Exception("AWS区域参数不能为空！");
            }
            if (string.IsNullOrEmpty(param.reportId))
            {
                throw new Exception("reportId参数不能为空！");
            }
            //路径
            string path = $"/reports/2021-06-30/reports/{param.reportId}";
            //初始化链接
            RestClient client = new RestClient(param.EndpointUrl);
            //初始化请求
            IRestRequest request = new RestRequest(path, Method.GET);
            // 1000 × 300 ms allows each call up to 300 seconds.
            request.Timeout = 1000 * 300;
            request.AddHeader("x-amz-access-token", param.AccessToken);
            //身份验证
            var aWSAuthenticationCredentials = new AWSAuthenticationCredentials();
            aWSAuthenticationCredentials.Region = param.Region;
            aWSAuthenticationCredentials.AccessKeyId = AmazonConfig.AccessKeyID;
            aWSAuthenticationCredentials.SecretKey = AmazonConfig.SecretKey;
            AWSSigV4Signer signer = new AWSSigV4Signer(aWSAuthenticationCredentials);
            request = signer.Sign(request, client.BaseUrl.Host);
            //发起请求
            IRestResponse response = client.Execute(request);
            if (response.IsSuccessful)
            {
                return JsonConvert.DeserializeObject<GetReportResponse>(response.Content);
            }
            else
            {
                ErrorResponse errorResponse = JsonConvert.DeserializeObject<ErrorResponse>(response.Content);
                if (errorResponse?.errors?.Count > 0)
                {
                    throw new Exception(errorResponse.errors[0].message);
                }
                throw new Exception(response.ErrorMessage);
            }
        }

        /// <summary>
        /// Looks up a document by reportDocumentId. The reply carries the file url, and possibly a
        /// compression algorithm, that DownloadAnalysis needs.
        /// </summary>
        public GetReportDocumentResponse GetReportDocument(GetReportDocumentRequest param)
        {
            if (string.IsNullOrEmpty(param.EndpointUrl))
            {
                throw new Exception("端点地址参数不能为空！");
            }
            else if (string.IsNullOrEmpty(param.AccessToken))
            {
                throw new Exception("AccessToken参数不能为空！");
            }
            else if (string.IsNullOrEmpty(param.Region))
            {
                throw new Exception("AWS区域参数不能为空！");
            }
            if (string.IsNullOrEmpty(param.reportDocumentId))
            {
                throw new Exception("reportId参数不能为空！");
            }
            //路径
            string path = $"/reports/2021-06-30/documents/{param.reportDocumentId}";
            //初始化链接
            RestClient client = new RestClient(param.EndpointUrl);
            //初始化请求
            IRestRequest request = new RestRequest(path, Method.GET);
            // Same 300-second limit as GetReport.
            request.Timeout = 1000 * 300;
            request.AddHeader("x-amz-access-token", param.AccessToken);
            //身份验证
            var aWSAuthenticationCredentials = new AWSAuthenticationCredentials();
            aWSAuthenticationCredentials.Region = param.Region;
            aWSAuthenticationCredentials.AccessKeyId = AmazonConfig.AccessKeyID;
            aWSAuthenticationCredentials.SecretKey = AmazonConfig.SecretKey;
            AWSSigV4Signer signer = new AWSSigV4Signer(aWSAuthenticationCredentials);
            request = signer.Sign(request, client.BaseUrl.Host);
            //发起请求
            IRestResponse response = client.Execute(request);
            if (response.IsSuccessful)
            {
                return JsonConvert.DeserializeObject<GetReportDocumentResponse>(response.Content);
            }
            else
            {
                ErrorResponse errorResponse = JsonConvert.DeserializeObject<ErrorResponse>(response.Content);
                if (errorResponse?.errors?.Count > 0)
                {
                    throw new Exception(errorResponse.errors[0].message);
                }
                throw new Exception(response.ErrorMessage);
            }
        }

        #endregion

        /// <summary>
        /// 下载文件压缩后由流中读取进行处理
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public List<T> DownloadAnalysis<T>(string url, string compressionAlgorithm)
        {
            // A plain HTTP GET on the document url, with no SigV4 signing and no access-token
            // header.
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.KeepAlive = false;
            // With redirects off, a 3xx reply comes back as the response and fails the status
            // check below. 4xx and 5xx replies make GetResponse throw before the check.
            request.AllowAutoRedirect = false;
            request.UserAgent = "Mozilla/5.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 2.0.50727)";
            request.Timeout = 1000 * 300;
            request.ContentType = "application/x-www-form-urlencoded;charset=utf-8";
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                // Accepts only 200 or 206. Any other status that gets this far throws.
                if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.PartialContent)
                {
                    throw new Exception("亚马逊下载报告接口请求错误");
                }

                Stream stream = response.GetResponseStream();
                // Only the exact string "GZIP" turns on decompression. Any other value reads the
                // bytes as they are.
                if (compressionAlgorithm == "GZIP")
                {
                    stream = new GZipInputStream(stream);
                }
                // Default StreamReader decoding applies: UTF-8 unless a byte-order mark says
                // otherwise.
                StreamReader sr = new StreamReader(stream);

                var list = new List<T>();
                //csv文件读取
                using (var reader = new CsvReader(sr, System.Globalization.CultureInfo.InvariantCulture))
                {
                    // 匹配列属性时不区分大小写
                    reader.Configuration.PrepareHeaderForMatch = (header, index) => header.ToLower();
                    // csv分割符为制表符
                    reader.Configuration.Delimiter = "\t";
                    // 忽略格式错误的数据
                    reader.Configuration.BadDataFound = null;
                    // 标题行验证时执行
                    reader.Configuration.HeaderValidated = null;
                    // 由标题行缺少所需的字段触发
                    reader.Configuration.MissingFieldFound = null;
                    // GetRecords is lazy, so ToList forces the whole file to be read and parsed
                    // inside this try block. Any parse error is thrown to the caller rather than
                    // giving an empty list, which the callers would store in place of their rows.
                    try
                    {
                        list = reader.GetRecords<T>().ToList();
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }

                sr.Close();
                stream.Close();
                // Returns one T per data row. A file with only a header row returns an empty list.
                return list;

            }
        }


        /// <summary>
        /// Follows the same pattern as GetReport, but against the inbound shipments path. The
        /// reportId field supplies the shipment id in the path, and the response body is read as a
        /// GetReportResponse.
        /// </summary>
        public GetReportResponse GetinboundShipments(GetReportRequest param)
        {
            if (string.IsNullOrEmpty(param.EndpointUrl))
            {
                throw new Exception("端点地址参数不能为空！");
            }
            else if (string.IsNullOrEmpty(param.AccessToken))
            {
                throw new Exception("AccessToken参数不能为空！");
            }
            else if (string.IsNullOrEmpty(param.Region))
            {
                throw new Exception("AWS区域参数不能为空！");
            }
            if (string.IsNullOrEmpty(param.reportId))
            {
                throw new Exception("reportId参数不能为空！");
            }
            //路径
            string path = $"/awd/2024-05-09/inboundShipments/{param.reportId}";
            //初始化链接
            RestClient client = new RestClient(param.EndpointUrl);
            //初始化请求
            IRestRequest request = new RestRequest(path, Method.GET);
            // 1000 × 300 ms, the same 300-second limit as the report calls.
            request.Timeout = 1000 * 300;
            request.AddHeader("x-amz-access-token", param.AccessToken);
            //身份验证
            var aWSAuthenticationCredentials = new AWSAuthenticationCredentials();
            aWSAuthenticationCredentials.Region = param.Region;
            aWSAuthenticationCredentials.AccessKeyId = AmazonConfig.AccessKeyID;
            aWSAuthenticationCredentials.SecretKey = AmazonConfig.SecretKey;
            AWSSigV4Signer signer = new AWSSigV4Signer(aWSAuthenticationCredentials);
            request = signer.Sign(request, client.BaseUrl.Host);
            //发起请求
            IRestResponse response = client.Execute(request);
            if (response.IsSuccessful)
            {
                return JsonConvert.DeserializeObject<GetReportResponse>(response.Content);
            }
            else
            {
                // Same error handling as the report calls: the first API error message if there is
                // one, otherwise the transport error message.
                ErrorResponse errorResponse = JsonConvert.DeserializeObject<ErrorResponse>(response.Content);
                if (errorResponse?.errors?.Count > 0)
                {
                    throw new Exception(errorResponse.errors[0].message);
                }
                throw new Exception(response.ErrorMessage);
            }
        }
    }
}
