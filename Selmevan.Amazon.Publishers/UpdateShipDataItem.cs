/*
 * Builds queue tasks that ask for shipment details in batches. It takes the shipment records for
 * the shipments returned by the ERP list and groups them by shop display name. It cuts each shop's
 * shipment IDs into batches of at most five. Each batch becomes an MQTaskInfo for the
 * ship-data-details queue, carrying the shop, its endpoint and its marketplaces. Update does
 * nothing here.
 */
using System;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Services.Processer;
using Selmevan.Amazon.Services.Publisher;
using Selmevan.Amazon.Task.PublisherBase;
using System.Linq;
using System.Threading.Tasks;
using AppsettingsHelper;
using Newtonsoft.Json;
using NLog;

namespace Selmevan.Amazon.Publishers
{
    public class UpdateShipDataItem : TaskPublishBase
    {
        private ILogger logger = LogManager.GetLogger("UpdateShipDataItem");
        public UpdateShipDataItem() : base() { }

        protected override void GetData()
        {
            ShopService shopService = new ShopService();
            ShipmentDataService shipmentDataService = new ShipmentDataService();
            var shopList = shopService.GetAllShopList();
            logger.Info(string.Join(',', shopList.Select(x => x.DisplayName).ToList()));
            var noStatusList = shipmentDataService.GetErpShipmentList();
            // The shipment records are narrowed to the shipments in the ERP list before the shops
            // are walked, so each shop is matched only against that subset.
            var shipmentDataList = shipmentDataService.GetShipmentDataList(noStatusList);
            var endpointList = shopService.GetAllEndpointList();
            var marketplaceList = shopService.GetAllMarketplaceList();
            foreach (var shop in shopList)
            {
                // Shipments are matched to a shop by DisplayName, which the logged list at the top
                // also shows.
                var shipmentList = shipmentDataList.Where(x => x.ShopName == shop.DisplayName).ToList();
                if (shipmentList != null)
                {
                    // Count / 5 + 1 uses integer division. With 12 shipments it runs 3 times (5, 5
                    // and 2 IDs). With 10 it also runs 3 times, and the third batch is empty.
                    for (int i = 0; i < shipmentList.Count / 5 + 1; i++)
                    {
                        var shipmentIds = shipmentList.Skip(i * 5).Take(5).Select(x => x.ShipmentId).ToList();
                        // This skips an empty batch, which happens when the count is an exact
                        // multiple of five or the shop has no shipments.
                        if (shipmentIds == null || shipmentIds.Count == 0)
                            continue;
                        ShopInfoDetailViewData viewData = new ShopInfoDetailViewData();
                        // The batch is sent as one comma-joined ShipmentId string, for example
                        // "a,b,c".
                        viewData.ShipmentId = string.Join(",", shipmentIds);
                        // The shop is copied into a new AmazonShop whose ShopName is set from
                        // DisplayName. Endpoint is the first endpoint with the shop's EndpointId,
                        // or null if none matches. Marketplaces are every one that shares that
                        // EndpointId.
                        MQTaskInfo mQTaskInfo = new MQTaskInfo()
                        {
                            SequenceNumber = AppsettingsHelper.Sequence.SequenceNuber,
                            Shop = new AmazonShop()
                            {
                                ShopId = shop.ShopId,
                                SellerID = shop.SellerID,
                                ShopName = shop.DisplayName,
                                EndpointId = shop.EndpointId,
                                CreateDate = shop.CreateDate
                            },
                            Task = new TaskInfo()
                            {
                                CreateData = DateTime.Now,
                                ShopID = shop.ShopId,
                                IsEnable = true,
                                ParamsClassType = "Selmevan.Amazon.Entity.ShopInfoDetailViewData",
                                ParamsString = JsonConvert.SerializeObject(viewData)
                            },
                            TaskType = new TaskType()
                            {
                                IsEnable = true,
                                TaskName = AppsettingsHelper.QueueNameConfig.SHIPDATADETAILS
                            },
                            Endpoint = endpointList.FirstOrDefault(x => x.EndpointId == shop.EndpointId),
                            AmazonMarketplaces = marketplaceList.Where(x => x.EndpointId == shop.EndpointId).ToList()
                        };
                        MQTaskInfoList.Add(mQTaskInfo);
                    }
                }
            }
        }

        protected override void Update()
        {
            
        }
    }
}
