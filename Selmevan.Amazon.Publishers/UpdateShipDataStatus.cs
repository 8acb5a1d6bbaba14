/*
 * Creates one status-update queue task for each shipment record returned for a fixed list of
 * status values. Each record is matched to a shop by ShopName and sent whole as JSON parameters,
 * along with the shop's endpoint and marketplaces. Records with no matching shop are dropped.
 */
using System;
using Newtonsoft.Json;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Services.Processer;
using Selmevan.Amazon.Services.Publisher;
using Selmevan.Amazon.Task.PublisherBase;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AppsettingsHelper;
using NLog;

namespace Selmevan.Amazon.Publishers
{
    public class UpdateShipDataStatus : TaskPublishBase
    {
        /// <summary>
        /// These status strings are passed as-is to GetShipmentDataForStatus, which decides how
        /// they filter the records.
        /// </summary>
        private List<string> StatusList = new List<string>()
        {
            "CLOSED",
            "CANCELLED",
            "DELETED",
            "ERROR"
        };
        public UpdateShipDataStatus() : base() { }

        protected override void GetData()
        {
            ShopService shopService = new ShopService();
            ShipmentDataService shipmentDataService = new ShipmentDataService();
            var shoplist = shopService.GetAllShopList();
            var shipmentDataList = shipmentDataService.GetShipmentDataForStatus(StatusList);
            var endpointList = shopService.GetAllEndpointList();
            var marketplaceList = shopService.GetAllMarketplaceList();

            foreach (var item in shipmentDataList)
            {
                // The match here uses ShopName, not DisplayName. A shipment whose shop name
                // matches no shop is skipped without any log entry.
                var shop = shoplist.FirstOrDefault(x => x.ShopName == item.ShopName);
                if (shop != null)
                {
                    // Shop is the shop object from the list itself, not a new copy. The whole
                    // shipment record is serialised as the task parameters. Endpoint is null if no
                    // endpoint shares the shop's EndpointId.
                    MQTaskInfo mQTaskInfo = new MQTaskInfo()
                    {
                        SequenceNumber = AppsettingsHelper.Sequence.SequenceNuber,
                        Shop = shop,
                        Task = new TaskInfo()
                        {
                            CreateData = DateTime.Now,
                            ShopID = shop.ShopId,
                            IsEnable = true,
                            ParamsClassType = "Selmevan.Amazon.Entity.ShopInfoStatuViewData",
                            ParamsString = JsonConvert.SerializeObject(item)
                        },
                        TaskType = new TaskType()
                        {
                            IsEnable = true,
                            TaskName = AppsettingsHelper.QueueNameConfig.UPDATESHIPDATASTATUS
                        },
                        Endpoint = endpointList.FirstOrDefault(x => x.EndpointId == shop.EndpointId),
                        AmazonMarketplaces = marketplaceList.Where(x => x.EndpointId == shop.EndpointId).ToList()
                    };
                    MQTaskInfoList.Add(mQTaskInfo);
                }
            }
        }
    }
}
