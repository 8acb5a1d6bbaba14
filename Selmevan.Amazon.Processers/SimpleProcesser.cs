/*
 * Pulls one page of FBA inbound shipments for a shop from the Amazon REST API, stores them, and
 * sends follow-up work to the message queue. SaveData reads the task's JSON parameters and fetches
 * the page. It keeps the continuation token in NextToken and passes the shipments to
 * SaveShipmentData. SaveShipmentData replaces any stored rows for the same shipment ids, records
 * every id in ShipmentIdList, and records new non-final shipments in ShipmentStatusList. SetMQData
 * then re-enqueues the task with only the token when one was returned, and queues one detail task
 * per saved shipment id. SaveData has to run before SetMQData, because SetMQData only reads the
 * state SaveData leaves in these fields.
 */
using AppsettingsHelper;
using FBAInboundServiceMWS.Model;
using Newtonsoft.Json;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.RequestData;
using Selmevan.Amazon.Entity.ViewData;
using Selmevan.Amazon.Services.Processer;
using Selmevan.Amazon.Task.ProcesserBase;
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
namespace Selmevan.Amazon.Processers
{
    public class SimpleProcesser : TaskProcesserBase
    {
        ILogger loggers = LogManager.GetLogger("SimpleProcesser");
        /// <summary>
        /// Shipment ids saved by SaveShipmentData. AddDetailsToMQ queues one detail task for each.
        /// The shown code appends to this list and never clears it.
        /// </summary>
        public List<string> ShipmentIdList = new List<string>();
        /// <summary>
        /// Shipments seen for the first time with a non-final status, collected by
        /// SaveShipmentData. AddShipDataStatus turns each entry into an update-status task.
        /// </summary>
        public List<ShopInfoDetailViewData> ShipmentStatusList = new List<ShopInfoDetailViewData>();
        /// <summary>
        /// Continuation token from the last response. It stays empty when the API returned none,
        /// and that is what stops SetMQData from queuing another page.
        /// </summary>
        public string NextToken;
        /// <summary>
        /// Statuses treated as final: a shipment in one of these is never queued for a status
        /// update. The Contains check is case-sensitive.
        /// </summary>
        List<string> StatusList = new List<string> { "CLOSED", "CANCELLED", "DELETED", "ERROR" };
        private ProcesserTaskTypeViewData param = new ProcesserTaskTypeViewData();

        public SimpleProcesser(string queueName) : base(queueName)
        {

        }



        protected override void SaveData()
        {
            #region 获取物流单（FBA发货）
            if (mqTaskInfo != null)
            {
                // A task without parameters does nothing here: no API call and no requeue.
                if (string.IsNullOrEmpty(mqTaskInfo.Task.ParamsString))
                {
                    return;
                }
                var tempParam = JsonConvert.DeserializeObject<ProcesserTaskTypeViewData>(mqTaskInfo.Task.ParamsString);
                List<InboundShipmentInfo> dataList = null;
                try
                {
                    // Null start or end times are sent as empty strings. Set times are converted
                    // to UTC and formatted without a zone suffix, with a literal T between date
                    // and time. Marketplace ids are joined with commas, so two marketplaces give
                    // "id1,id2".
                    var result = AmazonRestApiServices.GetShipments(new ShipDataItemParam
                    {
                        NextToken = tempParam.NextToken,
                        EndTime = tempParam.EndTime == null ? "" : tempParam.EndTime.GetValueOrDefault().ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss"),
                        StartTime = tempParam.StarTime == null ? "" : tempParam.StarTime.GetValueOrDefault().ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss"),
                        AccessToken = AccessToken,
                        MarketplaceIds = string.Join(',', mqTaskInfo.AmazonMarketplaces.Select(x => x.MarketplaceId).ToList()),
                        Region = mqTaskInfo.Endpoint.AWSArea,
                        Url = mqTaskInfo.Endpoint.EndpointUrl
                    });
                    if (result != null && result.Payload!=null)
                    {
                        // An empty page leaves dataList null, which SaveShipmentData ignores. The
                        // token is still captured, so paging continues past an empty page.
                        if (result.Payload.ShipmentData!=null && result.Payload.ShipmentData.Count > 0)
                        {
                            dataList = result.Payload.ShipmentData;
                        }
                        if (!string.IsNullOrEmpty(result.Payload.NextToken))
                        {
                            NextToken = result.Payload.NextToken;
                        }
                        SaveShipmentData(dataList);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure whose message is not exactly "Unauthorized" puts the same task,
                    // with its original parameters, back on the queue to be retried. An
                    // unauthorized call is only logged.
                    if (ex.Message!= "Unauthorized")
                    {
                        MQTaskService.AddTaskInfoToMQ(new List<MQTaskInfo> { mqTaskInfo });
                    }
                    loggers.Error("获取入库单失败");
                    loggers.Error("参数为：店铺ID:"+ mqTaskInfo.Shop.SellerID + "ParamsString:" + mqTaskInfo.Task.ParamsString);
                }

            }

            #endregion

        }

        protected override void SetMQData()
        {
            #region 获取物流单（FBA发货）
            if (!string.IsNullOrEmpty(NextToken))
            {
                // mqInfo is the same object as mqTaskInfo, so this overwrites the current task's
                // parameters. The new parameters carry only the token, so the start and end times
                // of the original request are not sent with the next page.
                var mqInfo = mqTaskInfo;
                mqInfo.Task.ParamsString = JsonConvert.SerializeObject(new ProcesserTaskTypeViewData
                {
                    NextToken = NextToken
                });
                MQTaskService.AddTaskInfoToMQ(new List<MQTaskInfo> { mqInfo });

            }
            // Runs whether or not another page exists, so details for the shipments saved from
            // this page are always queued.
            AddDetailsToMQ();



            #endregion




        }
        private void AddDetailsToMQ()
        {
            if (ShipmentIdList.Count > 0)
            {
                var mqList = new List<MQTaskInfo>();
                // Each id becomes its own SHIPDATADETAILS task that carries the shop, endpoint and
                // marketplaces of the current task. All of these tasks are sent in a single
                // AddTaskInfoToMQ call.
                foreach (var item in ShipmentIdList)
                {
                    var param = new ShopInfoDetailViewData { ShipmentId = item };

                    var mq = new MQTaskInfo
                    {
                        SequenceNumber = Sequence.SequenceNuber,
                        Shop = mqTaskInfo.Shop,
                        Task = new TaskInfo
                        {
                            CreateData = DateTime.Now,
                            ShopID = mqTaskInfo.Shop.ShopId,
                            IsEnable = true,
                            ParamsClassType = "Selmevan.Amazon.Entity.ShopInfoDetailViewData",
                            ParamsString = JsonConvert.SerializeObject(param)
                        },
                        TaskType = new TaskType
                        {
                            IsEnable = true,
                            TaskName = QueueNameConfig.SHIPDATADETAILS
                        },
                        Endpoint = mqTaskInfo.Endpoint,
                        AmazonMarketplaces = mqTaskInfo.AmazonMarketplaces
                    };


                    mqList.Add(mq);
                }
                MQTaskService.AddTaskInfoToMQ(mqList);
            }
        }
        private void AddShipDataStatus()
        {
            if (ShipmentStatusList.Count > 0)
            {
                var mqList = new List<MQTaskInfo>();
                // Same shape as AddDetailsToMQ, but each task carries a whole ShipmentStatusList
                // entry as its parameters and targets the UPDATESHIPDATASTATUS queue.
                foreach (var item in ShipmentStatusList)
                {
                    var mq = new MQTaskInfo
                    {
                        SequenceNumber = Sequence.SequenceNuber,
                        Shop = mqTaskInfo.Shop,
                        Task = new TaskInfo
                        {
                            CreateData = DateTime.Now,
                            ShopID = mqTaskInfo.Shop.ShopId,
                            IsEnable = true,
                            ParamsClassType = "Selmevan.Amazon.Entity.ShopInfoStatuViewData",
                            ParamsString = JsonConvert.SerializeObject(item)
                        },
                        TaskType = new TaskType
                        {
                            IsEnable = true,
                            TaskName = QueueNameConfig.UPDATESHIPDATASTATUS
                        },
                        Endpoint = mqTaskInfo.Endpoint,
                        AmazonMarketplaces = mqTaskInfo.AmazonMarketplaces
                    };


                    mqList.Add(mq);
                }
                MQTaskService.AddTaskInfoToMQ(mqList);
            }
        }

        /// <summary>
        /// 保存发货单信息
        /// </summary>
        /// <param name="list"></param>
        private void SaveShipmentData(List<InboundShipmentInfo> list)
        {
            ShipmentDataService shipmentDataService = new ShipmentDataService();
            if (list != null && list.Count > 0)
            {
                #region 保存ShipFromAddress
                List<string> shipmentIdList = list.Select(x => x.ShipmentId).ToList();
                // Rows already stored for these shipment ids are fetched before anything is
                // written. This snapshot is reused in the loop below to tell new shipments from
                // re-fetched ones.
                var ShipmentDataList = shipmentDataService.GetShipmentDataList(shipmentIdList);
                if (ShipmentDataList != null && ShipmentDataList.Count > 0)
                {
                    var addressIdList = ShipmentDataList.Select(x => x.AddressId).ToList();
                    List<ShipFromAddress> addresses = shipmentDataService.GetShipFromAddressesList(addressIdList);
                    // Existing addresses and shipment rows are deleted so that each re-fetched
                    // shipment ends up with exactly one freshly inserted row and address, not
                    // duplicates.
                    shipmentDataService.DelShipFromAddress(addresses);
                    shipmentDataService.DelShipmentData(ShipmentDataList);
                }
                foreach (var item in list)
                {
                    ShipFromAddress shipFromAddress = new ShipFromAddress
                    {
                        DistrictOrCounty = item.ShipFromAddress.DistrictOrCounty,
                        AddressLine1 = item.ShipFromAddress.AddressLine1,
                        City = item.ShipFromAddress.City,
                        CountryCode = item.ShipFromAddress.CountryCode,
                        Name = item.ShipFromAddress.Name,
                        PostalCode = item.ShipFromAddress.PostalCode,
                        StateOrProvinceCode = item.ShipFromAddress.StateOrProvinceCode,
                        CreateTime = DateTime.Now,
                        UpdateTime = DateTime.Now,
                        ServerName = ServerName
                    };
                    // The returned id links the new shipment row to its address, so the address
                    // has to be saved before the shipment.
                    var resultAdressID = shipmentDataService.SaveShipFromAddress(shipFromAddress);
                    ShipmentData shipmentData = new ShipmentData
                    {
                        DestinationFulfillmentCenterId = item.DestinationFulfillmentCenterId,
                        AddressId = resultAdressID,
                        AreCasesRequired = item.AreCasesRequired,
                        BoxContentsSource = item.BoxContentsSource,
                        LabelPrepType = item.LabelPrepType,
                        ShipmentId = item.ShipmentId,
                        ShipmentName = item.ShipmentName,
                        CreateTime = DateTime.Now,
                        UpdateTime = DateTime.Now,
                        ShipmentStatus = item.ShipmentStatus,
                        ShopName = mqTaskInfo.Shop.ShopName,
                        ServerName = ServerName
                    };

                    shipmentDataService.SaveShipmentData(shipmentData);
                    // Every shipment on the page is recorded here, whatever its status and whether
                    // or not it was stored before.
                    ShipmentIdList.Add(item.ShipmentId);

                    #region 批量状态数据提交

                    if (!StatusList.Contains(item.ShipmentStatus))
                    {
                        // Example: a page with A (WORKING, already stored), B (WORKING, new) and C
                        // (CLOSED, new) adds all three to ShipmentIdList but only B here. A was in
                        // the pre-delete snapshot, and C has a final status.
                        if (ShipmentDataList.Count == 0 ||
                        (ShipmentDataList.Count > 0 && ShipmentDataList.FirstOrDefault(x => x.ShipmentId == item.ShipmentId) == null))
                        {
                            ShipmentStatusList.Add(new ShopInfoStatuViewData
                            {
                                ShipmentId = item.ShipmentId,
                                Status = item.ShipmentStatus
                            });
                        }
                    }

                    #endregion

                }


                #endregion




            }

        }
    }
}
