using System.Collections.Generic;
using System.Linq;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.ERP;

namespace Selmevan.Amazon.Services.Processer
{
    /// <summary>
    /// 发货数据服务: shipments, their ship-from addresses and item details.
    /// </summary>
    public class ShipmentDataService : BaseWebService
    {
        /// <summary>
        /// Shipment ids (plan numbers) of the ERP's stock-out plans that are neither ended nor
        /// invalid. FBAWarehouseCode holds the fulfilment centre (FBAPlanStockOutService fills it
        /// from DestinationFulfillmentCenterId and a plan's detail PlanNo from the shipment id).
        /// </summary>
        public List<string> GetErpShipmentList()
        {
            return ErpDbContext.FBAPlanStockOuts
                .Where(x => x.Status != FBAStatusType.End && x.Status != FBAStatusType.Invalid)
                .Select(x => x.PlanNo).ToList();
        }

        /// <summary>
        /// Stored shipments with these ids, of one shop when a shop name is given.
        /// </summary>
        public List<ShipmentData> GetShipmentDataList(List<string> shipmentIdList, string shopName = null)
        {
            return DbContext.ShipmentData.Where(x => shipmentIdList.Contains(x.ShipmentId) && (shopName == null || x.ShopName == shopName)).ToList();
        }

        /// <summary>
        /// Stored shipments whose status is none of the given ones.
        /// </summary>
        public List<ShipmentData> GetShipmentDataForStatus(List<string> statusList)
        {
            return DbContext.ShipmentData.Where(x => !statusList.Contains(x.ShipmentStatus)).ToList();
        }

        public ShipmentData GetShipmentData(string shipmentId)
        {
            return DbContext.ShipmentData.FirstOrDefault(x => x.ShipmentId == shipmentId);
        }

        public void SaveShipmentData(ShipmentData data)
        {
            DbContext.ShipmentData.Add(data);
            DbContext.SaveChanges();
        }

        public void UpdateShipmentData(ShipmentData data)
        {
            DbContext.ShipmentData.Update(data);
            DbContext.SaveChanges();
        }

        public void DelShipmentData(List<ShipmentData> list)
        {
            DbContext.ShipmentData.RemoveRange(list);
            DbContext.SaveChanges();
        }

        public List<ShipFromAddress> GetShipFromAddressesList(List<int> idList)
        {
            return DbContext.ShipFromAddress.Where(x => idList.Contains(x.Id)).ToList();
        }

        /// <summary>
        /// Saves the address and returns the id the database gave it.
        /// </summary>
        public int SaveShipFromAddress(ShipFromAddress address)
        {
            DbContext.ShipFromAddress.Add(address);
            DbContext.SaveChanges();
            return address.Id;
        }

        public void DelShipFromAddress(List<ShipFromAddress> list)
        {
            DbContext.ShipFromAddress.RemoveRange(list);
            DbContext.SaveChanges();
        }

        public List<ShipmentDataDetail> GetShipmentDataDetailList(List<string> shipmentIdList)
        {
            return DbContext.ShipmentDataDetails.Where(x => shipmentIdList.Contains(x.ShipmentId)).ToList();
        }

        public void SaveShipmentDataDetails(List<ShipmentDataDetail> list)
        {
            DbContext.ShipmentDataDetails.AddRange(list);
            DbContext.SaveChanges();
        }

        public void DelShipmentDataDetail(List<ShipmentDataDetail> list)
        {
            DbContext.ShipmentDataDetails.RemoveRange(list);
            DbContext.SaveChanges();
        }
    }
}
