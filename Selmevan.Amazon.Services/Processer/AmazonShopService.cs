/*
 * Stores a new access-token grant for the shop found by seller ID. The refresh token, its expiry
 * and the authorizing user are written to the shop row in the database, and the access token and
 * its expiry are cached in Redis as JSON. The first time a shop is authorized, meaning no TaskInfo
 * row exists for it yet, six enabled scheduled tasks are also created, with JSON parameters
 * holding time windows built from the current local time. The result is an AccessTokenRs with code
 * 0 on success, and code 404 both when no shop matches and when any step throws.
 */
using AppsettingsHelper;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Selmevan.Amazon.Entity;
using Newtonsoft.Json;
using SqlSugar;
using Microsoft.Data.SqlClient;
using Selmevan.Amazon.Entity.ERP;
using Selmevan.Amazon.Entity.ViewData;

using Selmevan.Amazon.Services.Processer;
using OfficeOpenXml;
using Selmevan.Amazon.Database.ERP;
using Selmevan.Amazon.Entity.DragonBoat;
using CsvHelper;
using Newtonsoft.Json.Converters;
using HtmlAgilityPack;
using System.Net.Http;
namespace Selmevan.Amazon.Services.Processer
{
    public class AmazonShopService : BaseWebService
    {
        public AccessTokenRs UpdateAccessToken(AccessTokenViewData viewData,string sellerId,string state)
        {
            
            try
            {
                var model = DbContext.AmazonShops.FirstOrDefault(x => x.SellerID == sellerId);
                if (model != null)
                {
                    var date = DateTime.Now;
                    // The expiry is local time plus expires_in seconds: at 10:00:00 with
                    // expires_in 3600 it is 11:00:00. The same value goes on the shop row and into
                    // the cache entry.
                    var time = date.AddSeconds(viewData.expires_in);
                    model.RefreshToken = viewData.refresh_token;
                    model.AccessTokenExpiresData = time;
                    // AuthorizationUser is the third '*'-separated part of state, so "a*b*c*d"
                    // gives "c". With fewer than three parts the indexing throws, and the catch
                    // turns that into a 404 result.
                    model.AuthorizationUser = state.Split('*')[2];
                    model.AuthorizationDate = DateTime.Now;
                    var redis = new RedisHelper(4);
                    var amazonAccessTokenItem = new AmazonAccessTokenItem
                    {
                        AccessToken=viewData.access_token,
                        AccessTokenExpiresData=time
                    };
                    // The cache key joins ShopName and the seller ID, so shop "S1" with seller
                    // "A9" gives "amazon_S1_A9". The value is the JSON of the access token and its
                    // expiry. This write happens before SaveChanges, so a failing save still
                    // leaves the new token cached.
                    redis.Set("amazon_"+model.ShopName+"_"+ sellerId, JsonConvert.SerializeObject(amazonAccessTokenItem));
                    // This first save commits the token fields on their own. If the task insert
                    // below fails, they stay saved and the method still returns 404.
                    DbContext.SaveChanges();
                    // Seeding is all-or-nothing per shop: any one existing TaskInfo row with this
                    // ShopID skips creating all six tasks.
                    var taskInfo =  DbContext.TaskInfo.FirstOrDefault(x => x.ShopID == model.ShopId);
                    if (taskInfo == null)
                    {
                        var taskInfoList = new List<TaskInfo>();
                        // nextHour is the start of the next hour. For example, at 14:25 it is
                        // "…14:00:00" for currentHour and "…15:00:00" for nextHour.
                        string nextHour = DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:") + "00:00";
                        string currentHour = DateTime.Now.ToString("yyyy-MM-dd HH:") + "00:00";
                        // nextDay is tomorrow's local midnight and startDay is today's. Because
                        // nextHour adds the hour before formatting, at 23:40 it rolls over to
                        // tomorrow's 00:00:00 and so equals nextDay.
                        string nextDay = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + " 00:00:00";
                        string startDay = DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00";
                        // Types 2 and 8 run from the start of the current hour to tomorrow's
                        // midnight, type 3 covers only the current hour, and type 4 covers the
                        // whole current day. Each of them starts with an empty NextToken.
                        TaskInfo task_2 = new TaskInfo
                        {
                            CreateData = DateTime.Now,
                            ShopID = model.ShopId,
                            IsEnable = true,
                            ParamsClassType = "Selmevan.Amazon.Entity.ProcesserTaskTypeViewData",
                            ParamsString = "{\"StarTime\":\"" + currentHour + "\",\"EndTime\":\"" + nextDay + "\",\"NextToken\":\"\"}",
                            TaskTypeId = 2
                        };
                        TaskInfo task_3 = new TaskInfo
                        {
                            CreateData = DateTime.Now,
                            ShopID = model.ShopId,
                            IsEnable = true,
                            ParamsClassType = "Selmevan.Amazon.Entity.ProcesserTaskTypeViewData",
                            ParamsString = "{\"StarTime\":\"" + currentHour + "\",\"EndTime\":\"" + nextHour + "\",\"NextToken\":\"\"}",
                            TaskTypeId = 3
                        };
                        TaskInfo settlementReport = new TaskInfo
                        {
                            CreateData = DateTime.Now,
                            ShopID = model.ShopId,
                            IsEnable = true,
                            ParamsClassType = "Selmevan.Amazon.Entity.SettlementReportViewData",
                            ParamsString = "{\"StarTime\":\"" + startDay + "\",\"EndTime\":\"" + nextDay + "\",\"NextToken\":\"\"}",
                            TaskTypeId = 4
                        };
                        // Types 5 and 6 get an empty ParamsString, so they carry no time window
                        // and no token.
                        TaskInfo inventoryReport = new TaskInfo
                        {
                            CreateData = DateTime.Now,
                            ShopID = model.ShopId,
                            IsEnable = true,
                            ParamsClassType = "Selmevan.Amazon.Entity.ProcesserTaskTypeViewData",
                            ParamsString = "",
                            TaskTypeId = 5
                        };
                        TaskInfo trafficReport = new TaskInfo
                        {
                            CreateData = DateTime.Now,
                            ShopID = model.ShopId,
                            IsEnable = true,
                            ParamsClassType = "Selmevan.Amazon.Entity.ProcesserTaskTypeViewData",
                            ParamsString = "",
                            TaskTypeId = 6
                        };
                        TaskInfo orderSearch = new TaskInfo
                        {
                            CreateData = DateTime.Now,
                            ShopID = model.ShopId,
                            IsEnable = true,
                            ParamsClassType = "Selmevan.Amazon.Entity.ProcesserTaskTypeViewData",
                            ParamsString = "{\"StarTime\":\"" + currentHour + "\",\"EndTime\":\"" + nextDay + "\",\"NextToken\":\"\"}",
                            TaskTypeId = 8
                        };
                        taskInfoList.Add(task_2);
                        taskInfoList.Add(task_3);
                        taskInfoList.Add(settlementReport);
                        taskInfoList.Add(inventoryReport);
                        taskInfoList.Add(trafficReport);
                        taskInfoList.Add(orderSearch);
                        // All six rows are added together and inserted by one SaveChanges.
                        DbContext.TaskInfo.AddRange(taskInfoList);
                        DbContext.SaveChanges();
                    }
                    return new AccessTokenRs
                    {
                        code = 0
                    };
                }
                // No shop has this seller ID, so nothing is written, not even to the cache.
                return new AccessTokenRs
                {
                    code = 404,
                    msg = "未找到对应的店铺"
                };
            }
            catch (Exception ex)
            {
                // Any exception, including one from the cache or from either save, yields the same
                // 404 code as a missing shop, and only the exception's message is kept.
                return new AccessTokenRs
                {
                    code = 404,
                    msg = ex.Message
                };
            }

        }

       

    }
}
