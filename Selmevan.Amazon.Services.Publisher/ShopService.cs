/*
 * Manages shop records and seeds each new shop's scheduled tasks. Saving a seller either
 * re-enables and renames the existing shop or creates it together with six TaskInfo rows.
 * Disabling only clears IsEnable and deletes nothing. The remaining methods are read-only queries
 * over shops, endpoints and marketplaces through the inherited DbContext.
 */
using AppsettingsHelper;
using Selmevan.Amazon.Database.Processer;
using Selmevan.Amazon.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selmevan.Amazon.Services.Publisher
{
    public class ShopService : BaseWebService, IDependency
    {
        public IList<AmazonShop> GetShopList()
        {
            return DbContext.AmazonShops.Where(x => x.IsEnable).ToList();
        }

        /// <summary>
        /// Upsert keyed by SellerID: an existing shop is reactivated and renamed, a new one gets
        /// the default task set, and true is returned in both cases.
        /// </summary>
        public bool SaveShopInfo(SaveShopInfoParam param)
        {

            var shop = DbContext.AmazonShops.FirstOrDefault(x => x.SellerID == param.SellerID);
            // A matched row whose ShopId is zero or less takes the else branch, so a new shop is
            // added beside it.
            if (shop != null && shop.ShopId > 0)
            {
                shop.SellerID = param.SellerID;
                shop.IsEnable = true;
                shop.ShopName = param.ShopName;
            }
            else
            {
                var newShop = new AmazonShop { SellerID = param.SellerID, IsEnable = true,ShopName=param.ShopName };
                DbContext.AmazonShops.Add(newShop);
                // Saved here so that the database assigns newShop.ShopId, which every task below
                // needs as its ShopID.
                DbContext.SaveChanges();
                var tasks = new List<TaskInfo>(); 
                // The hour is added before formatting: at 14:35 this gives 15:00:00 the same day,
                // and at 23:35 it gives 00:00:00 of the next day.
                var nextHour = DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:") + "00:00";
                // The window runs from midnight 14 days back to midnight at the start of tomorrow;
                // dateStart is midnight today.
                var twoWeeksAgo = DateTime.Now.AddDays(-14).ToString("yyyy-MM-dd") + " 00:00:00";
                var tomorrow = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + " 00:00:00";
                var dateStart = DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00";
                // Types 1 and 7 receive identical parameters: the two-week window with an empty
                // NextToken.
                var model1 = new TaskInfo
                {
                    CreateData = DateTime.Now,
                    ShopID = newShop.ShopId,
                    IsEnable = true,
                    ParamsClassType = "Selmevan.Amazon.Entity.ProcesserTaskTypeViewData",
                    ParamsString = "{\"StarTime\":\"" + twoWeeksAgo + "\",\"EndTime\":\"" + tomorrow + "\",\"NextToken\":\"\"}",
                    TaskTypeId = 1,
                };
                var model7 = new TaskInfo
                {
                    CreateData = DateTime.Now,
                    ShopID = newShop.ShopId,
                    IsEnable = true,
                    ParamsClassType = "Selmevan.Amazon.Entity.ProcesserTaskTypeViewData",
                    ParamsString = "{\"StarTime\":\"" + twoWeeksAgo + "\",\"EndTime\":\"" + tomorrow + "\",\"NextToken\":\"\"}",
                    TaskTypeId = 7,
                };
                // Type 2 differs from types 1 and 7 only in ending at the next full hour.
                var model2 = new TaskInfo
                {
                    CreateData = DateTime.Now,
                    ShopID = newShop.ShopId,
                    IsEnable = true,
                    ParamsClassType = "Selmevan.Amazon.Entity.ProcesserTaskTypeViewData",
                    ParamsString = "{\"StarTime\":\"" + twoWeeksAgo + "\",\"EndTime\":\"" + nextHour + "\",\"NextToken\":\"\"}",
                    TaskTypeId = 2,
                };
                // Type 3 spans only today and names a different params class from the others.
                var model3 = new TaskInfo
                {
                    CreateData = DateTime.Now,
                    ShopID = newShop.ShopId,
                    IsEnable = true,
                    ParamsClassType = "Selmevan.Amazon.Entity.SettlementReportViewData",
                    ParamsString = "{\"StarTime\":\"" + dateStart + "\",\"EndTime\":\"" + tomorrow + "\",\"NextToken\":\"\"}",
                    TaskTypeId = 3,
                };
                // Types 4 and 5 store an empty ParamsString, so no time window is kept for them.
                var model4 = new TaskInfo
                {
                    CreateData = DateTime.Now,
                    ShopID = newShop.ShopId,
                    IsEnable = true,
                    ParamsClassType = "Selmevan.Amazon.Entity.ProcesserTaskTypeViewData",
                    ParamsString = "",
                    TaskTypeId = 4,
                };
                var model5 = new TaskInfo
                {
                    CreateData = DateTime.Now,
                    ShopID = newShop.ShopId,
                    IsEnable = true,
                    ParamsClassType = "Selmevan.Amazon.Entity.ProcesserTaskTypeViewData",
                    ParamsString = "",
                    TaskTypeId = 5,
                };
                tasks.Add(model1);
                tasks.Add(model2);
                tasks.Add(model3); tasks.Add(model4);
                tasks.Add(model5);
                tasks.Add(model7);
                // The tasks are only queued here and are written by the SaveChanges after the
                // branch.
                DbContext.TaskInfo.AddRange(tasks);
            }
            // For an existing shop this writes the tracked property changes; for a new shop it
            // writes the six queued tasks.
            DbContext.SaveChanges();

            return true;
        }

        /// <summary>
        /// Disables the shop found by SellerID and returns false only when none matches. Its tasks
        /// stay enabled, but GetTaskInfoList skips tasks whose shop is disabled.
        /// </summary>
        public bool UpdateShopInfo(string sellerId)
        {

            var shop = DbContext.AmazonShops.FirstOrDefault(x => x.SellerID == sellerId);
            if (shop == null)
            {
                return false;
            }
            shop.IsEnable = false;
            DbContext.SaveChanges();
            return true;
        }

        public AmazonShop GetShop(int shopId)
        {
            return DbContext.AmazonShops.FirstOrDefault(x => x.ShopId == shopId);
        }
        /// <summary>
        /// Returns the shop's name, or null when no shop has that seller id.
        /// </summary>
        public string GetShop(string sellerId)
        {
            var shop = DbContext.AmazonShops.FirstOrDefault(x => x.SellerID == sellerId);
            return shop?.ShopName;
        }

        public IList<AmazonShop> GetAllShopList()
        {
            // Unlike GetShopList, this also drops enabled shops that have no stored refresh token.
            return DbContext.AmazonShops.Where(x => x.IsEnable&&x.RefreshToken!=null).ToList();
        }
        public IList<AmazonEndpoint> GetAllEndpointList()
        {
            return DbContext.AmazonEndpoints.ToList();
        }
        public IList<AmazonMarketplace> GetAllMarketplaceList()
        {
            return DbContext.AmazonMarketplaces.ToList();
        }
    }
}
