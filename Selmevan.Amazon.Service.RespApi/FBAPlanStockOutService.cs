/*
 * Looks up an Amazon FBA inbound shipment, its items and its label download URL for a shop through
 * the Selling Partner API. Each public method finds the shop through SettlementReportService, uses
 * only the first match, and reads a cached access token from Redis under a key built from the shop
 * name and seller ID. It then fills a parameter object with that token and the shop's base URL and
 * region. Shipment and item queries go through AmazonRestApiService. Label requests go through
 * GetShipmentLabelsUrl, which builds and signs the HTTP request itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FBAInboundServiceMWS.Model;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.RequestData;
using Selmevan.Amazon.Entity.ViewData;
using Selmevan.Amazon.Services.Processer;
using AppsettingsHelper;
using Amazon.SellingPartnerAPIAA;
using RestSharp;
using Newtonsoft.Json;
using System.Net;

namespace Selmevan.Amazon.Service.RespApi
{
    public class FBAPlanStockOutService : IDependency
    {
        private AmazonRestApiService amazonRestApiService;
        private SettlementReportService settlementReportService;
        private RedisHelper redisHelper;

        /// <summary>
        /// The constructor creates its own helpers, so every instance has separate service and
        /// cache-helper objects. All three lookup methods read tokens through the same redisHelper.
        /// </summary>
        public FBAPlanStockOutService()
        {
            this.amazonRestApiService = new AmazonRestApiService();
            this.settlementReportService = new SettlementReportService();
            this.redisHelper = new RedisHelper(4);
        }
        /// <summary>
        /// 查看入库配货单
        /// </summary>
        /// <param name="accountNo"></param>
        /// <param name="fbaCode"></param>
        /// <returns></returns>
        public InboundShipmentAmazonViewData ListInboundShipment(string accountNo, string fbaCode)
        {
            var param = new ShipDataItemParam();

            var shopInfo = settlementReportService.GetAmazonShopInfo(accountNo).ToList();
            // If several shops match the account, only the first row is used and the rest are
            // ignored.
            var shopInfoOne = shopInfo.FirstOrDefault();
            if (shopInfoOne != null)
            {
                // For example, shop name "ShopA" and seller ID "S1" give the key
                // "amazon_ShopA_S1". A token is only found if it was stored under exactly this
                // key.
                string key = "amazon_" + shopInfoOne.shopName + "_" + shopInfoOne.sellerID;
                string token = redisHelper.Get(key);
                // A missing cache entry gives a null token item and makes the method return null
                // rather than calling the API without a token.
                var amazonToken = token == null ? null : JsonConvert.DeserializeObject<AmazonAccessTokenItem>(token);
                if (amazonToken == null)
                {
                    return null;
                }
                param.AccessToken = amazonToken.AccessToken;
                param.ShipmentId = fbaCode;
                param.Url = shopInfoOne.url;
                param.Region = shopInfoOne.region;
                var response = amazonRestApiService.GetShipments(param);
                // Only the first shipment in the payload is mapped. An empty ShipmentData list
                // makes the method fall through and return null.
                InboundShipmentInfo shipment = response.Payload.ShipmentData.FirstOrDefault();
                if (shipment != null)
                {
                    var viewData = new InboundShipmentAmazonViewData();
                    viewData.FBAWarehouseCode = shipment.DestinationFulfillmentCenterId;
                    viewData.ShipmentStatus = shipment.ShipmentStatus;
                    viewData.ShippingDistribution = shipment.ShipFromAddress.PostalCode + "," + shipment.ShipFromAddress.AddressLine2 + "," + shipment.ShipFromAddress.AddressLine1 + "," + shipment.ShipFromAddress.City + "," + shipment.ShipFromAddress.StateOrProvinceCode + "," + shipment.ShipFromAddress.CountryCode;

                    return viewData;
                }
            }
            // This is reached when no shop matches or when the response holds no shipment.
            return null;

        }

        /// <summary>
        /// 根据配货单号查询出库明细
        /// </summary>
        /// <param name="accountNo"></param>
        /// <param name="fbaCode"></param>
        /// <returns></returns>
        public List<FBAPlanStockOutDetail> ListInboundShipmentItems(string accountNo, string fbaCode)
        {
            var param = new ShipDataItemParam();

            var shopInfo = settlementReportService.GetAmazonShopInfo(accountNo).ToList();
            var shopInfoOne = shopInfo.FirstOrDefault();
            if (shopInfoOne != null)
            {
                string key = "amazon_" + shopInfoOne.shopName + "_" + shopInfoOne.sellerID;

                string token = redisHelper.Get(key);
                var amazonToken = token == null ? null : JsonConvert.DeserializeObject<AmazonAccessTokenItem>(token);
                if (amazonToken == null)
                {
                    return null;
                }
                param.AccessToken = amazonToken.AccessToken;
                param.ShipmentId = fbaCode;
                param.Url = shopInfoOne.url;
                param.Region = shopInfoOne.region;
                var response = amazonRestApiService.GetShipmentItems(param);
                // A null payload or an empty ItemData list returns null rather than an empty list,
                // so callers must check for null.
                if (response.Payload != null && response.Payload.ItemData.Any())
                {
                    // Each returned item becomes one detail row. The shipment ID becomes the plan
                    // number and the shipped quantity becomes PlanQty.
                    return response.Payload.ItemData
                        .Select(item => new FBAPlanStockOutDetail()
                        {
                            PlanNo = item.ShipmentId,
                            MSKU = item.SellerSKU,
                            FNSKU = item.FulfillmentNetworkSKU,
                            PlanQty = (int)item.QuantityShipped
                        }).ToList();
                }
            }

            return null;
        }

        /// <summary>
        /// The shop is looked up by data.ShopName rather than by an account number. The method has
        /// three distinct outcomes: null when no token is cached, an exception when the shop is
        /// missing, and an empty string when the payload has no download URL.
        /// </summary>
        public string ListInboundShipmentLabelsUrl(GetShipLabelsUrlParam data)
        {
            var param = new GetShipLabelsParam();

            var shopInfo = settlementReportService.GetAmazonShopInfo(data.ShopName).ToList();
            var shopInfoOne = shopInfo.FirstOrDefault();
            if (shopInfoOne != null)
            {
                string key = "amazon_" + shopInfoOne.shopName + "_" + shopInfoOne.sellerID;

                string token = redisHelper.Get(key);
                var amazonToken = token == null ? null : JsonConvert.DeserializeObject<AmazonAccessTokenItem>(token);
                if (amazonToken == null)
                {
                    return null;
                }
                param.AccessToken = amazonToken.AccessToken;
                param.Url = shopInfoOne.url;
                param.Region = shopInfoOne.region;
                param.ShipmentId = data.ShipmentId;
                param.ShopName = data.ShopName;
                param.LabelType = data.LabelType;
                param.NumberOfPackages = data.NumberOfPackages;
                param.NumberOfPallets = data.NumberOfPallets;
                param.PageType = data.PageType;
                // This calls the class's own signed request method below instead of
                // AmazonRestApiService.
                var response = GetShipmentLabelsUrl(param);

                if (response.Payload != null && !string.IsNullOrEmpty(response.Payload.DownloadURL))
                {
                    return response.Payload.DownloadURL;
                }
            }
            else
            {
                throw new Exception("店铺不存在！");
            }

            return "";
        }

        /// <summary>
        /// 获取渠道标签
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public OrderPayload<ShipmentDataLabelViewData> GetShipmentLabelsUrl(GetShipLabelsParam param)
        {
            // For example, ShipmentId "FBA123" gives "/fba/inbound/v0/shipments/FBA123/labels",
            // which is resolved against the shop's base URL.
            string apiurl = "/fba/inbound/v0/shipments/" + param.ShipmentId + "/labels";

            RestClient client = new RestClient(param.Url);
            IRestRequest request = new RestRequest(apiurl, Method.GET);
            request.AddHeader("x-amz-access-token", param.AccessToken);
            request.AddQueryParameter("PageType", param.PageType);
            request.AddQueryParameter("LabelType", param.LabelType);
            // The package and pallet counts are sent as their ToString text.
            request.AddQueryParameter("NumberOfPackages", param.NumberOfPackages.ToString());
            request.AddQueryParameter("NumberOfPallets", param.NumberOfPallets.ToString());
            // The signing credentials combine the shop's region with the key ID and secret from
            // AmazonConfig.
            AWSAuthenticationCredentials awsAuthenticationCredentials = new AWSAuthenticationCredentials();
            awsAuthenticationCredentials.Region = param.Region;
            awsAuthenticationCredentials.AccessKeyId = AmazonConfig.AccessKeyID;
            awsAuthenticationCredentials.SecretKey = AmazonConfig.SecretKey;

            AWSSigV4Signer awsSigV4Signer = new AWSSigV4Signer(awsAuthenticationCredentials);
            // Signing has to come after every header and query parameter is added, because an AWS
            // SigV4 signature covers the query string and the signed headers. Anything added later
            // would make the signature mismatch. The host passed in is taken from the client's
            // base URL.
            request = awsSigV4Signer.Sign(request, client.BaseUrl.Host);

            IRestResponse response = client.Execute(request);

            // Any status other than 200 throws with the raw response body as the message. A 200
            // body is deserialized into the label payload.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<OrderPayload<ShipmentDataLabelViewData>>(response.Content);
            }
            else
                throw new Exception(response.Content);
        }
    }
}
