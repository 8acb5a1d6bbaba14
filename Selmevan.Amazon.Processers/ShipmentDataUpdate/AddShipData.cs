/*
 * Pulls FBA inbound shipment headers and items from the Amazon Selling Partner REST API and stores
 * them locally, deleting earlier rows for the same shipment ids before inserting new ones. Add and
 * AddDetail each get an access token from AmazonAccessTokenService and fill a ShipDataItemParam
 * with a fixed marketplace id, region and endpoint. They then call AmazonRestApiService and pass
 * non-empty results to ShipmentDataService. Headers go through SaveShipmentData, which removes old
 * shipment and ship-from address rows first. Items are deleted and reinserted in one batch inside
 * AddDetail. A null or empty response leaves stored data untouched.
 */
using FBAInboundServiceMWS;
using FBAInboundServiceMWS.Model;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.RequestData;
using Selmevan.Amazon.Entity.ViewData;
using Selmevan.Amazon.Service.RespApi;
using Selmevan.Amazon.Services.Processer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selmevan.Amazon.Processers.ShipmentDataUpdate
{
    using ShipmentDataDetail = Selmevan.Amazon.Entity.ShipmentDataDetail;

    public class AddShipData
    {
        /// <summary>
        /// shopName and sellerID select the access token, and shopName is also stamped on each
        /// saved shipment row; the marketplace, region and endpoint stay the same whatever shop is
        /// passed.
        /// </summary>
        public void Add(string ShipmentId,string shopName,string sellerID)
        {
            AmazonAccessTokenService tokenService = new AmazonAccessTokenService();
            string token = tokenService.GetAccessToken(shopName, sellerID);

            AmazonRestApiService apiService = new AmazonRestApiService();

            

            ShipDataItemParam param = new ShipDataItemParam()
            {
                AccessToken = token,
                MarketplaceIds = "ATVPDKIKX0DER",
                Region = "us-east-1",
                Url = "https://sellingpartnerapi-na.amazon.com",
                ShipmentId = ShipmentId
            };


            OrderPayload<ShipmentDataViewData> Data = apiService.GetShipments(param);

            if (Data != null && Data.Payload != null)
            {
                if (Data.Payload.ShipmentData != null && Data.Payload.ShipmentData.Count > 0)
                {
                    List<InboundShipmentInfo> list = Data.Payload.ShipmentData;
                    SaveShipmentData(list, shopName);

                }
            }
        }



        /// <summary>
        /// Works in two phases: it removes the stored rows for every shipment id in the list, then
        /// inserts each shipment as an address row followed by a shipment row. Old rows are deleted
        /// before the insert rather than updated in place.
        /// </summary>
        void SaveShipmentData(List<InboundShipmentInfo> list,string shopName)
        {
            ShipmentDataService ser = new ShipmentDataService();
            if(list!=null&&list.Count>0)
            {
                //先删除数据
                List<string> shipIdLists = list.Select(x => x.ShipmentId).ToList();
                List<ShipmentData> shipmentDatas = ser.GetShipmentDataList(shipIdLists, null);
                if (shipmentDatas!=null&&shipmentDatas.Count>0)
                {
                    // The address ids are read from the stored shipment rows, so this lookup has
                    // to run before DelShipmentData removes those rows.
                    List<int> ids = shipmentDatas.Select(x => x.AddressId).ToList();
                    List<ShipFromAddress> addresses = ser.GetShipFromAddressesList(ids);

                    ser.DelShipFromAddress(addresses);
                    ser.DelShipmentData(shipmentDatas);
                }



                foreach (InboundShipmentInfo shipment in list)
                {
                    // 先插入数据到地址表
                    ShipFromAddress address = new ShipFromAddress()
                    {
                        
                        DistrictOrCounty = shipment.ShipFromAddress.DistrictOrCounty,
                        AddressLine1 = shipment.ShipFromAddress.AddressLine1,
                        City = shipment.ShipFromAddress.City,
                        CountryCode = shipment.ShipFromAddress.CountryCode,
                        Name = shipment.ShipFromAddress.Name,
                        PostalCode = shipment.ShipFromAddress.PostalCode,
                        StateOrProvinceCode = shipment.ShipFromAddress.StateOrProvinceCode
                    };
                    address.CreateTime = System.DateTime.Now;
                    address.UpdateTime = System.DateTime.Now;
                    address.ServerName = AppsettingsHelper.Appsettings.Instance.GetByKey("Servers:ServerName");
                    // The shipment row refers to its address through the id returned here, which
                    // is why the address is saved before the shipment.
                    int addressId = ser.SaveShipFromAddress(address);

                    ShipmentData data = new ShipmentData()
                    {
                        DestinationFulfillmentCenterId = shipment.DestinationFulfillmentCenterId,
                        AddressId = addressId,
                        AreCasesRequired = shipment.AreCasesRequired,
                        BoxContentsSource = shipment.BoxContentsSource,
                        LabelPrepType = shipment.LabelPrepType,
                        ShipmentId = shipment.ShipmentId,
                        ShipmentStatus = shipment.ShipmentStatus,
                        ShipmentName = shipment.ShipmentName,
                        ShopName = shopName,
                        

                    };
                    // CreateTime and UpdateTime each call DateTime.Now, so the two can differ by a
                    // few ticks; the server name below is read from configuration again for every
                    // record.
                    data.CreateTime = System.DateTime.Now;
                    data.UpdateTime = System.DateTime.Now;
                    data.ServerName = AppsettingsHelper.Appsettings.Instance.GetByKey("Servers:ServerName");
                    ser.SaveShipmentData(data);
                }
            }
        }


        /// <summary>
        /// Unlike Add, the token is looked up with fixed shop and seller literals rather than
        /// parameters, and the items are collected and saved with a single SaveShipmentDataDetails
        /// call.
        /// </summary>
        public void AddDetail(string ShipmentId)
        {
            AmazonAccessTokenService tokenService = new AmazonAccessTokenService();
            string token = tokenService.GetAccessToken("SELMEVAN", "YOUR_SELLER_ID");

            
            AmazonRestApiService apiService = new AmazonRestApiService();

            //建立链接的参数
            ShipDataItemParam param = new ShipDataItemParam()
            {
                AccessToken = token,
                MarketplaceIds = "ATVPDKIKX0DER",
                Region = "us-east-1",
                Url = "https://sellingpartnerapi-na.amazon.com",
                ShipmentId = ShipmentId
            };


            OrderPayload<ShipmentDataItemViewData> Data = apiService.GetShipmentItems(param);

            if (Data != null && Data.Payload != null)
            {
                if (Data.Payload.ItemData != null && Data.Payload.ItemData.Count > 0)
                {
                    List<ShipmentDataDetail> list = new List<ShipmentDataDetail>();
                    ShipmentDataService ser = new ShipmentDataService();
                    List<InboundShipmentItem> itemList = Data.Payload.ItemData;
                    // Distinct keeps each id once: for items from shipments A, A and B the lookup
                    // receives A and B, and only details of shipments present in this response are
                    // deleted.
                    List<string> shipIdLists = itemList.Select(x => x.ShipmentId).Distinct().ToList();
                    
                    List<ShipmentDataDetail> details = ser.GetShipmentDataDetailList(shipIdLists);
                    if(details!=null&&details.Count>0)
                    {
                        ser.DelShipmentDataDetail(details);
                    }

                    foreach (InboundShipmentItem item in itemList)
                    {
                        ShipmentDataDetail detail = new ShipmentDataDetail()
                        {
                            ReleaseDate = item.ReleaseDate,
                            FulfillmentNetworkSKU = item.FulfillmentNetworkSKU,
                            QuantityInCase = item.QuantityInCase,
                            QuantityShipped = item.QuantityShipped,
                            QuantityReceived = item.QuantityReceived,
                            SellerSKU = item.SellerSKU,
                            
                        };
                        detail.CreateTime = System.DateTime.Now;
                        detail.UpdateTime = System.DateTime.Now;
                        detail.ShipmentId = item.ShipmentId;
                        detail.ServerName = AppsettingsHelper.Appsettings.Instance.GetByKey("Servers:ServerName");
                        list.Add(detail);
                    }
                    // When the response has no items, neither the delete nor this save runs, so
                    // earlier detail rows survive an empty reply.
                    ser.SaveShipmentDataDetails(list);
                    
                }
            }
        }


    }
}
