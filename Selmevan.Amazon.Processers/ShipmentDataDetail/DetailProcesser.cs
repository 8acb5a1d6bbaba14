/*
 * Refreshes the stored item details of inbound shipments for one queued task. SaveData reads the
 * task's JSON parameters and calls the Amazon REST API once for each comma-separated shipment id.
 * GetShipDataItemsApi adds each response's items to a shared list, so nothing is written until
 * every call has finished. The old detail rows for the shipments that returned items are then
 * deleted, and new rows are saved in their place. SetMQData does nothing here.
 */
using FBAInboundServiceMWS.Model;
using Newtonsoft.Json;
using NLog;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.RequestData;
using Selmevan.Amazon.Entity.ViewData;
using Selmevan.Amazon.Service.RespApi;
using Selmevan.Amazon.Services.Processer;
using Selmevan.Amazon.Task.ProcesserBase;
using System.Linq;
using System.Collections.Generic;

namespace Selmevan.Amazon.Processers.ShipmentDataDetail
{
    public class DetailProcesser : TaskProcesserBase
    {
        private Logger logger = LogManager.GetLogger("DetailProcesser");

        public DetailProcesser(string queueName)
                : base(queueName)
        {

        }

        protected override void SaveData()
        {
            // Returns early when no task was received or the task has no parameters.
            if (mqTaskInfo is null)
                return ;

            if (string.IsNullOrEmpty(mqTaskInfo.Task.ParamsString))
                return;
            ShopInfoDetailViewData detailViewData = new ShopInfoDetailViewData();
            // This deserialized object replaces the empty one created on the line above.
            detailViewData = JsonConvert.DeserializeObject<ShopInfoDetailViewData>(mqTaskInfo.Task.ParamsString);
            ShipmentDataService service = new ShipmentDataService();
            var items = new List<InboundShipmentItem>();
            var datas = new List<Selmevan.Amazon.Entity.ShipmentDataDetail>();
            // For example, "A,B" gives two API calls. Empty segments are not filtered out.
            var shipmentIds = detailViewData.ShipmentId.Split(',');
            ShipDataItemParam model = new ShipDataItemParam();
            model.AccessToken = AccessToken;
            model.MarketplaceIds = string.Join(',', mqTaskInfo.AmazonMarketplaces.Select(x => x.MarketplaceId).ToList());
            model.Url = mqTaskInfo.Endpoint.EndpointUrl;
            model.Region = mqTaskInfo.Endpoint.AWSArea;
            foreach (var shipmentId in shipmentIds)
            {
                // The same model is reused for every call, and only ShipmentId changes between
                // calls.
                model.ShipmentId = shipmentId;
                this.GetShipDataItemsApi(model, items);

            }
            if(items!=null&& items.Count>0)
            {
                // Only shipments that returned items lose their old rows, so a shipment with no
                // items keeps whatever was stored before.
                var sids = items.Select(x => x.ShipmentId).Distinct().ToList();
                var oldShipmentDatas = service.GetShipmentDataDetailList(sids);
                if(oldShipmentDatas!=null&& oldShipmentDatas.Count>0)
                {
                    service.DelShipmentDataDetail(oldShipmentDatas);
                }
                foreach (var item in items)
                {
                    // Both timestamps use the same save time, and each row records this server's
                    // name.
                    var data = new Selmevan.Amazon.Entity.ShipmentDataDetail()
                    {
                        ReleaseDate = item.ReleaseDate,
                        FulfillmentNetworkSKU = item.FulfillmentNetworkSKU,
                        QuantityInCase = item.QuantityInCase,
                        QuantityShipped = item.QuantityShipped,
                        QuantityReceived = item.QuantityReceived,
                        SellerSKU = item.SellerSKU,
                        CreateTime = System.DateTime.Now,
                        UpdateTime = System.DateTime.Now,
                        ShipmentId = item.ShipmentId,
                        ServerName = ServerName
                    };
                    datas.Add(data);
                }
                service.SaveShipmentDataDetails(datas);
            }

        }
        private void GetShipDataItemsApi(ShipDataItemParam model, List<InboundShipmentItem> list)
        {
            var result = AmazonRestApiServices.GetShipmentItems(model);
            // A missing result, a missing payload or empty ItemData adds nothing to the list.
            if (!(result is null) && !(result.Payload is null))
            {
                if (result.Payload.ItemData != null && result.Payload.ItemData.Count > 0)
                {
                    list.AddRange(result.Payload.ItemData);
                }
            }


        }
        protected override void SetMQData()
        {

        }
    }
}
