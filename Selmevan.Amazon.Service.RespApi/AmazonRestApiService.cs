/*
 * Wraps the Amazon Selling Partner REST endpoints for orders, order items, FBA inbound shipments
 * and financial events, plus the exchange of an authorization code for a token. Each API method
 * builds a synchronous RestSharp GET against param.Url, adds the access-token header and query
 * parameters, signs the finished request with AWS SigV4 using the configured key pair and
 * param.Region, then deserializes the JSON body on 200. The order and order-item fetches also
 * publish the raw body through RabbitUtil. On 403 they retry with the token returned by GetToken.
 * Paging is left to callers, who call again with param.NextToken set.
 */
using AppsettingsHelper;
using Amazon.SellingPartnerAPIAA;
using CsvHelper;
using ICSharpCode.SharpZipLib.GZip;
using Newtonsoft.Json;
using RestSharp;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.AmazonApi;
using Selmevan.Amazon.Entity.RequestData;
using Selmevan.Amazon.Entity.ViewData;
using Selmevan.Amazon.Services;
using Selmevan.Amazon.Services.Processer;
using System;
using System.Linq.Expressions;
using System.Net;
using System.Threading;

namespace Selmevan.Amazon.Service.RespApi
{
    public class AmazonRestApiService
    {
        /// <summary>
        /// Failures are written at Info level, so every error detail shows up only in Info output.
        /// </summary>
        NLog.ILogger logger = NLog.LogManager.GetLogger("AmazonRestApiService");

        /// <summary>
        /// How many times a failed order, order-item or single-order request is sent again before
        /// the call throws.
        /// </summary>
        private const int MaxRetryCount = 5;
        #region 获取订单

        /// <summary>
        /// Posts the authorization code together with the configured client id and secret as form
        /// fields to AmazonConfig.TokenUrl, unsigned. It returns the raw response body whatever the
        /// status, so the caller must parse it and detect an error response itself.
        /// </summary>
        public string GetAccessToken(string code)
        {
            var client = new RestClient();

            var request = new RestRequest(AmazonConfig.TokenUrl, Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("grant_type", "authorization_code");
            request.AddParameter("code", code);
            request.AddParameter("client_id", AppsettingsHelper.AmazonConfig.ClientID);
            request.AddParameter("client_secret", AppsettingsHelper.AmazonConfig.Client_Secret);
            return client.Execute(request).Content;
        }

        /// <summary>
        /// 获取订单列表
        /// </summary>
        /// <returns></returns>
        public OrderPayload<AmazonOrderViewData> GetOrders(GetOrdersParam param, int retry = 0)
        {
            // Lists orders by last-update time. Each call returns a single page of results.
            var path = "/orders/v0/orders";
            var client = new RestClient(param.Url);

            IRestRequest request = new RestRequest(path, Method.GET);
            request.AddHeader("x-amz-access-token", param.AccessToken);

            // A paging call sends only NextToken, with no time window. The window is sent only on
            // the first page, because the token already carries the original query.
            if (!string.IsNullOrEmpty(param.NextToken)) {
                request.AddQueryParameter("NextToken", param.NextToken);
            }
            else
            {
                request.AddQueryParameter("LastUpdatedAfter", param.StartTime);
                request.AddQueryParameter("LastUpdatedBefore", param.EndTime);
            }
            request.AddQueryParameter("MarketplaceIds", param.MarketplaceIds);
            // Every query parameter must already be on the request at this point. The SigV4
            // signature covers the query string and the host, so anything added after Sign would
            // make the signature invalid.
            AWSAuthenticationCredentials awsAuthenticationCredentials = new AWSAuthenticationCredentials();
            awsAuthenticationCredentials.Region = param.Region;
            awsAuthenticationCredentials.AccessKeyId = AppsettingsHelper.AmazonConfig.AccessKeyID;
            awsAuthenticationCredentials.SecretKey = AppsettingsHelper.AmazonConfig.SecretKey;
            AWSSigV4Signer signer = new AWSSigV4Signer(awsAuthenticationCredentials);
            request = signer.Sign(request, client.BaseUrl.Host);
            IRestResponse response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                OrderPayload<AmazonOrderViewData> res = Newtonsoft.Json.JsonConvert.DeserializeObject<OrderPayload<AmazonOrderViewData>>(response.Content);
                Selmevan.Amazon.Services.RabbitUtil rabbitUtil = new Selmevan.Amazon.Services.RabbitUtil();
                // The queued message is the seller id, a blank line and then the unparsed JSON. It
                // is published before the method returns, so every page a caller fetches is queued
                // once per successful call.
                string queueData = param.SellerId + "\n\n" + response.Content;
                rabbitUtil.publishMsg("AmazonOrders", queueData, "/");
                return res;
            }
            else
            {
                string failure = "店铺："+param.ShopName+ ",GetOrders" + response.StatusCode.ToString() + response.Content + (response.ErrorException != null ? response.ErrorMessage : "");
                logger.Info(failure);
                // On 403 the cached token for this shop and seller is tried once. The recursive
                // call passes no retry count, so it starts again at 0. If that call also gets 403,
                // the cache now holds the same token that was just sent, so it throws instead of
                // looping.
                if (response.StatusCode == HttpStatusCode.Forbidden)
                {
                    // This key format must match the one used in GetOrderItems and in whatever
                    // writes the cache, or the lookup finds nothing and the 403 throws at once.
                    string key = "amazon_"+param.ShopName+"_"+param.SellerId;
                    var cachedToken=GetToken(key);
                    if(!string.IsNullOrEmpty(cachedToken) && cachedToken != param.AccessToken)
                    {
                        Thread.Sleep(500);
                        param.AccessToken = cachedToken;
                        return GetOrders(param);
                    }
                    throw new Exception(failure);
                }

                // Any other non-OK status, including 429 and transport errors with status 0, is
                // retried after 500 ms, up to MaxRetryCount times; a persistent failure then
                // throws like a rejected token.
                if (retry < MaxRetryCount)
                {
                    Thread.Sleep(500);
                    return GetOrders(param, retry + 1);
                }
                throw new Exception(failure);
            }
        }


        /// <summary>
        /// 获取订单列表
        /// </summary>
        /// <returns></returns>
        public OrderPayload<AmazonOrderViewData> GetOrdersByCreate(GetOrdersParam param)
        {
            // Same request as GetOrders, but the first page is filtered by creation time instead
            // of update time. This variant has no retry, no token refresh and no queue publish.
            // Any non-200 status throws with the response body as the message.
            var path = "/orders/v0/orders";
            var client = new RestClient(param.Url);

            IRestRequest request = new RestRequest(path, Method.GET);
            request.AddHeader("x-amz-access-token", param.AccessToken);

            if (!string.IsNullOrEmpty(param.NextToken))
            {
                request.AddQueryParameter("NextToken", param.NextToken);
            }
            else
            {
                request.AddQueryParameter("CreatedAfter", param.StartTime);
                request.AddQueryParameter("CreatedBefore", param.EndTime);
            }
            request.AddQueryParameter("MarketplaceIds", param.MarketplaceIds);
            AWSAuthenticationCredentials awsAuthenticationCredentials = new AWSAuthenticationCredentials();
            awsAuthenticationCredentials.Region = param.Region;
            awsAuthenticationCredentials.AccessKeyId = AppsettingsHelper.AmazonConfig.AccessKeyID;
            awsAuthenticationCredentials.SecretKey = AppsettingsHelper.AmazonConfig.SecretKey;
            AWSSigV4Signer signer = new AWSSigV4Signer(awsAuthenticationCredentials);
            request = signer.Sign(request, client.BaseUrl.Host);
            IRestResponse response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<OrderPayload<AmazonOrderViewData>>(response.Content);
            }
            else
                throw new Exception(response.Content);
        }

        /// <summary>
        /// Fetches one order by id, taken from param.ShipmentId. On a non-OK status it waits 500 ms
        /// and asks again, up to MaxRetryCount times, then throws.
        /// </summary>
        public OrderPayload<AmazonOrderViewData> GetOrder(ShipDataItemParam param, int retry = 0)
        {
            // The order id is read from param.ShipmentId and appended unescaped to the path. An
            // empty value therefore produces the list path without any time filters.
            var path = "/orders/v0/orders/"+param.ShipmentId;
            var client = new RestClient(param.Url);

            IRestRequest request = new RestRequest(path, Method.GET);
            request.AddHeader("x-amz-access-token", param.AccessToken);
            request.AddQueryParameter("MarketplaceIds", param.MarketplaceIds);
            AWSAuthenticationCredentials awsAuthenticationCredentials = new AWSAuthenticationCredentials();
            awsAuthenticationCredentials.Region = param.Region;
            awsAuthenticationCredentials.AccessKeyId = AppsettingsHelper.AmazonConfig.AccessKeyID;
            awsAuthenticationCredentials.SecretKey = AppsettingsHelper.AmazonConfig.SecretKey;
            AWSSigV4Signer signer = new AWSSigV4Signer(awsAuthenticationCredentials);
            request = signer.Sign(request, client.BaseUrl.Host);
            IRestResponse response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                OrderPayload<AmazonOrderViewData> res = Newtonsoft.Json.JsonConvert.DeserializeObject<OrderPayload<AmazonOrderViewData>>(response.Content);
                // The whole order JSON is logged on success. Unlike GetOrders, this method
                // publishes nothing to the queue.
                logger.Info(response.Content);
                return res;
            }
            else
            {

                // Every non-OK status, including 403, goes through the same retry loop here. There
                // is no token refresh, so with a rejected token the method makes six calls in
                // total, about 2.5 s apart in sum, and then throws.
                logger.Info("GetOrders" + response.StatusCode.ToString() + response.Content + (response.ErrorException != null ? response.ErrorMessage : ""));
                if (retry < MaxRetryCount)
                {
                    Thread.Sleep(500);
                    return GetOrder(param, retry + 1);
                }
                throw new Exception("GetOrder" + param.ShipmentId + response.StatusCode.ToString() + response.Content + (response.ErrorException != null ? response.ErrorMessage : ""));
            }
        }


        /// <summary>
        /// 获取订单详情
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public OrderPayload<OrderItemViewData> GetOrderItems(OrderItemParam param, int retry = 0)
        {
            // Fetches one page of line items for param.AmazonOrderId. No marketplace parameter is
            // sent on this endpoint.
            var path = $"/orders/v0/orders/"+param.AmazonOrderId+"/orderItems";
            var client = new RestClient(param.Url);

            IRestRequest request = new RestRequest(path, Method.GET);
            request.AddHeader("x-amz-access-token", param.AccessToken);
            // Without a NextToken the first page of items is returned.
            if (!string.IsNullOrEmpty(param.NextToken))
            {
                request.AddQueryParameter("NextToken", param.NextToken);
            }

            AWSAuthenticationCredentials awsAuthenticationCredentials = new AWSAuthenticationCredentials();
            awsAuthenticationCredentials.Region = param.Region;
            awsAuthenticationCredentials.AccessKeyId = AppsettingsHelper.AmazonConfig.AccessKeyID;
            awsAuthenticationCredentials.SecretKey = AppsettingsHelper.AmazonConfig.SecretKey;

            AWSSigV4Signer signer = new AWSSigV4Signer(awsAuthenticationCredentials);
            request = signer.Sign(request, client.BaseUrl.Host);
            IRestResponse response = client.Execute(request);


            if (response.StatusCode == HttpStatusCode.OK)
            {
                OrderPayload<OrderItemViewData> res = Newtonsoft.Json.JsonConvert.DeserializeObject<OrderPayload<OrderItemViewData>>(response.Content);


                // Item pages go to a separate queue from orders, in the same seller-id,
                // blank-line, JSON format.
                RabbitUtil rabbitUtil = new RabbitUtil();
                string queueData = param.SellerId + "\n\n" + response.Content;
                rabbitUtil.publishMsg("AmazonOrderItems", queueData, "/");

                return res;
            }
            else
            {
                string failure = "店铺：" + param.ShopName + ",GetOrderItems" + param.AmazonOrderId + response.StatusCode.ToString() + response.Content + (response.ErrorException != null ? response.ErrorMessage : "");
                logger.Info(failure);
                // Throttled calls wait 5 s before retrying, longer than the 600 ms used for other
                // failures; both count towards MaxRetryCount, after which the call throws.
                if (response.StatusCode == HttpStatusCode.TooManyRequests && retry < MaxRetryCount)
                {
                    // A 429 on the last allowed attempt skips this branch. With retry = 5 the
                    // status is not 403 and 5 < 5 is false, so the call throws with the failure
                    // text.
                    Thread.Sleep(5000);
                    return GetOrderItems(param, retry + 1);
                }
                // Checked after the 429 branch, so a throttled response never triggers a token
                // swap. As in GetOrders, the refreshed call restarts its retry count at 0.
                if (response.StatusCode == HttpStatusCode.Forbidden)
                {
                    string key = "amazon_" + param.ShopName + "_" + param.SellerId;
                    var cachedToken = GetToken(key);
                    if (!string.IsNullOrEmpty(cachedToken) && cachedToken != param.AccessToken)
                    {
                        Thread.Sleep(600);
                        param.AccessToken = cachedToken;
                        return GetOrderItems(param);
                    }
                    throw new Exception(failure);
                }
                if (retry < MaxRetryCount)
                {
                    Thread.Sleep(600);
                    return GetOrderItems(param, retry + 1);
                }
                throw new Exception(failure);
            }
        }

        #endregion


        #region 获取FBA发货

        /// <summary>
        /// 获取分仓列表
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public OrderPayload<ShipmentDataViewData> GetShipments(ShipDataItemParam param)
        {
            // Lists FBA inbound shipments. One of three query types is chosen, in priority order:
            // a paging token first, then a single shipment id, then a last-updated window.
            var path = $"/fba/inbound/v0/shipments";
            var client = new RestClient(param.Url);

            IRestRequest request = new RestRequest(path, Method.GET);
            request.AddHeader("x-amz-access-token", param.AccessToken);
            if (!string.IsNullOrEmpty(param.NextToken))
            {

                // A NextToken overrides both ShipmentId and the time window. A caller that pages
                // must leave the token set only while more pages remain.
                request.AddQueryParameter("QueryType", "NEXT_TOKEN");
                request.AddQueryParameter("NextToken", param.NextToken);
            }
            else if (!string.IsNullOrEmpty(param.ShipmentId))
            {
                request.AddQueryParameter("QueryType", "SHIPMENT");
                request.AddQueryParameter("ShipmentIdList", param.ShipmentId);
            }
            else
            {
                request.AddQueryParameter("QueryType", "DATE_RANGE");
                request.AddQueryParameter("LastUpdatedAfter", param.StartTime);
                request.AddQueryParameter("LastUpdatedBefore", param.EndTime);

            }
            // Every shipment status in this fixed list is requested, so no shipment is filtered
            // out by its state.
            request.AddQueryParameter("ShipmentStatusList", "WORKING,SHIPPED,IN_TRANSIT,DELIVERED,CHECKED_IN,RECEIVING,CLOSED,CANCELLED,DELETED,ERROR");
            // The marketplace id is a fixed literal here and in GetShipmentItems.
            // param.MarketplaceIds is ignored for inbound shipments.
            request.AddQueryParameter("MarketplaceId", "ATVPDKIKX0DER");
            AWSAuthenticationCredentials awsAuthenticationCredentials = new AWSAuthenticationCredentials();
            awsAuthenticationCredentials.Region = param.Region;
            awsAuthenticationCredentials.AccessKeyId = AppsettingsHelper.AmazonConfig.AccessKeyID;
            awsAuthenticationCredentials.SecretKey = AppsettingsHelper.AmazonConfig.SecretKey;
            AWSSigV4Signer signer = new AWSSigV4Signer(awsAuthenticationCredentials);
            request = signer.Sign(request, client.BaseUrl.Host);
            IRestResponse response = client.Execute(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                OrderPayload<ShipmentDataViewData> res = Newtonsoft.Json.JsonConvert.DeserializeObject<OrderPayload<ShipmentDataViewData>>(response.Content);

                logger.Info(response.Content);
                return res;
            }
            else
            {
                // An error body that is JSON with an errors array may carry an "Unauthorized" code,
                // rethrown as its own message so callers can tell it apart from other failures;
                // anything else, an empty body included, throws with the transport error message.
                var errres = Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorResponse>(response.Content);
                if (errres?.errors?.Count > 0 && errres.errors[0].code == "Unauthorized")
                {
                    throw new Exception(errres.errors[0].code);
                }
                throw new Exception(response.ErrorMessage);
            }
        }

        public OrderPayload<ShipmentDataItemViewData> GetShipmentItems(ShipDataItemParam param)
        {
            // ShipmentId is required. An empty value yields a path with a doubled slash rather
            // than an error before the call.
            var path = $"/fba/inbound/v0/shipments/" + param.ShipmentId + "/items";
            var client = new RestClient(param.Url);

            IRestRequest request = new RestRequest(path, Method.GET);
            request.AddHeader("x-amz-access-token", param.AccessToken);
            request.AddQueryParameter("MarketplaceId", "ATVPDKIKX0DER");

            AWSAuthenticationCredentials awsAuthenticationCredentials = new AWSAuthenticationCredentials();
            awsAuthenticationCredentials.Region = param.Region;
            awsAuthenticationCredentials.AccessKeyId = AppsettingsHelper.AmazonConfig.AccessKeyID;
            awsAuthenticationCredentials.SecretKey = AppsettingsHelper.AmazonConfig.SecretKey;

            AWSSigV4Signer signer = new AWSSigV4Signer(awsAuthenticationCredentials);
            request = signer.Sign(request, client.BaseUrl.Host);
            IRestResponse response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {

                return Newtonsoft.Json.JsonConvert.DeserializeObject<OrderPayload<ShipmentDataItemViewData>>(response.Content);
            }
            else
            {
                // Only the status code is logged, and null is returned instead of throwing.
                // Callers must null-check the result, because an empty result and a failure look
                // different only by this.
                logger.Info("获取到：" + JsonConvert.SerializeObject(response.StatusCode));
                return null;
            }
        }
        #endregion

        public OrderPayload<ShipmentDataItemViewData> GetFinancialEventGroups(ShipDataItemParam param)
        {
            // Requests financial events posted between StartTime and EndTime in one call, with no
            // paging token sent. Any non-200 status throws with the response body.
            var path = $"/finances/v0/financialEvents";
            var client = new RestClient(param.Url);

            IRestRequest request = new RestRequest(path, Method.GET);
            request.AddHeader("x-amz-access-token", param.AccessToken);

            request.AddQueryParameter("PostedAfter", param.StartTime);
            request.AddQueryParameter("PostedBefore", param.EndTime);
            AWSAuthenticationCredentials awsAuthenticationCredentials = new AWSAuthenticationCredentials();
            awsAuthenticationCredentials.Region = param.Region;
            awsAuthenticationCredentials.AccessKeyId = AppsettingsHelper.AmazonConfig.AccessKeyID;
            awsAuthenticationCredentials.SecretKey = AppsettingsHelper.AmazonConfig.SecretKey;

            AWSSigV4Signer signer = new AWSSigV4Signer(awsAuthenticationCredentials);
            request = signer.Sign(request, client.BaseUrl.Host);
            IRestResponse response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {

                return Newtonsoft.Json.JsonConvert.DeserializeObject<OrderPayload<ShipmentDataItemViewData>>(response.Content);
            }
            else
                throw new Exception(response.Content);
        }



        public string GetToken(string key)
        {
            using RedisHelperNew redisHelper = new RedisHelperNew(4);
            
            // Reads the token JSON stored under the given key. The helper is created per call and
            // disposed by the using declaration when the method returns.
            string tokenJson = redisHelper.GetStringKey(key);
            if (!string.IsNullOrEmpty(tokenJson))
            {
                AmazonAccessTokenItem item = JsonConvert.DeserializeObject<AmazonAccessTokenItem>(tokenJson);
                return item.AccessToken;
            }
            // A missing or empty cache entry yields an empty string. The 403 handlers treat this
            // the same as an unchanged token and throw.
            return "";
        }

       
    }
}
