/*
 * Refreshes the stored status of one FBA inbound shipment named in a queued task and records
 * whether that status is final. SaveData reads ShipmentId from the task's JSON parameters and
 * reloads the shop. It builds the API request from the inherited AccessToken and the task's
 * endpoint and marketplaces, then asks the Amazon API for the shipment. The first returned
 * shipment's status is written onto the matching stored row, and Next records whether that status
 * is one of the terminal values in StatusList.
 */
using Newtonsoft.Json;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.RequestData;
using Selmevan.Amazon.Entity.ViewData;
using Selmevan.Amazon.Services.Processer;
using Selmevan.Amazon.Services.Publisher;
using Selmevan.Amazon.Task.ProcesserBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Selmevan.Amazon.Processers.ShipmentDataUpdate
{
    public class UpdateProcesser: TaskProcesserBase
    {
        List<string> StatusList = new List<string>() { "CLOSED", "CANCELLED", "DELETED", "ERROR" };

        /// <summary>
        /// Stays false when the API returns nothing or no stored row matches; on a reused instance
        /// it keeps its previous value in those cases.
        /// </summary>
        public bool Next = false;
        public UpdateProcesser(string queueName) : base(queueName)
        {

        }
        protected override void SaveData()
        {

            if (mqTaskInfo != null)
            {
                if (string.IsNullOrEmpty(this.mqTaskInfo.Task.ParamsString))
                    return;


                ShopInfoStatuViewData taskData = JsonConvert.DeserializeObject<ShopInfoStatuViewData>(this.mqTaskInfo.Task.ParamsString);
                ShipmentDataService shipmentService = new ShipmentDataService();

                ShopService shopService = new ShopService();
                mqTaskInfo.Shop = shopService.GetShop(mqTaskInfo.Shop.ShopId);

                //建立链接的参数
                ShipDataItemParam param = new ShipDataItemParam()
                {

                    AccessToken = base.AccessToken,
                    MarketplaceIds = String.Join(',', mqTaskInfo.AmazonMarketplaces.Select(x=>x.MarketplaceId).ToList()),
                    Url = this.mqTaskInfo.Endpoint.EndpointUrl,
                    Region = this.mqTaskInfo.Endpoint.AWSArea,
                    ShipmentId= taskData.ShipmentId
                };


                // The request's MarketplaceIds joins the task's marketplace ids with commas, so
                // the ids A and B are sent as A,B.
                OrderPayload<ShipmentDataViewData> Data = AmazonRestApiServices.GetShipments(param);

                if (Data != null && Data.Payload != null)
                {
                    if (Data.Payload.ShipmentData != null && Data.Payload.ShipmentData.Count > 0)
                    {


                        // Only the first shipment is used, since the request filters by a single
                        // ShipmentId.
                        FBAInboundServiceMWS.Model.InboundShipmentInfo shipment = Data.Payload.ShipmentData[0];

                        //获取配送数据
                        ShipmentData data = shipmentService.GetShipmentData(shipment.ShipmentId);
                        if (data != null)
                        {
                            data.ShipmentStatus = shipment.ShipmentStatus;
                            data.ServerName = this.ServerName;
                            shipmentService.UpdateShipmentData(data);

                            Next = StatusList.Contains(shipment.ShipmentStatus);
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Queues no follow-up task.
        /// </summary>
        protected override void SetMQData()
        {
           
        }

        
    }
}
