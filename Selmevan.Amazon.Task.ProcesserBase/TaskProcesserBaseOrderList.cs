/*
 * Pulls at most one message per Process call from a queue on virtual host "/" and looks up the
 * shop's token in Redis under amazon_{ShopName}_{SellerID}. It then runs SaveData, SetMQData and
 * SaveTaskLog with AccessToken set. No expiry is compared, and a missing token is not an error:
 * like an empty body, the message is acked without work. A failure inside message handling is
 * written to OperationsLogs and leaves the message unacked, unless its text holds both the
 * Unauthorized and the access-denied phrases. The outer catch logs broker failures and errors from
 * the inner catch, writing a database row only when a shop is known.
 */
using AppsettingsHelper;
using NLog;
using Newtonsoft.Json;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Service.RespApi;
using Selmevan.Amazon.Services;
using Selmevan.Amazon.Services.Processer;
using System;
using System.Text;

namespace Selmevan.Amazon.Task.ProcesserBase
{
    public abstract class TaskProcesserBaseOrderList : TaskBase
    {
        private ILogger loggers = LogManager.GetLogger("TaskProcesserBaseOrderList");
        /// <summary>
        /// Leaves QueueName, mqTaskInfo and the services unset; Process needs the queueName
        /// constructor to fill them.
        /// </summary>
        public TaskProcesserBaseOrderList()
        { }

        protected MQTaskInfo mqTaskInfo;
        protected ulong Tag { get; set; }
        public string QueueName { get; set; }

        public string ServerName { get; set; }
        public string AccessToken { get; set; }
        public TaskProcesserBaseOrderList(string queueName)
        {
            this.QueueName = queueName;
            this.mqTaskInfo = new MQTaskInfo();
            ServerName = Appsettings.Instance.GetByKey("Servers:ServerName");
            this.DatabaseLogService = new DatabaseLogService();
            this.FileLogService = new FileLogService();
            this.AmazonRestApiServices = new AmazonRestApiService();
        }



        protected AmazonRestApiService AmazonRestApiServices;
        public void Process()
        {
            try
            {
                using (IConnection conn = RabbitMqClientFactory.getConnectionFactory("/"))
                {
                    using (IModel channel = RabbitMqClientFactory.CreateModel(conn))
                    {
                        channel.ContinuationTimeout = TimeSpan.FromSeconds(5);
                        // With autoAck false the message stays unacknowledged until BasicAck; if
                        // the channel closes first, the broker returns it to the queue. A null
                        // result means the queue was empty.
                        BasicGetResult result = channel.BasicGet(QueueName, false);
                        try
                        {
                            if (result != null)
                            {
                                IBasicProperties properties = result.BasicProperties;
                                byte[] body = result.Body.ToArray();
                                string jsonMQTaskInfo = Encoding.UTF8.GetString(body);
                                if (!string.IsNullOrEmpty(jsonMQTaskInfo))
                                {
                                    this.mqTaskInfo = JsonConvert.DeserializeObject<MQTaskInfo>(jsonMQTaskInfo);
                                    var redisHelper = new RedisHelper(4);
                                    var accessToken = redisHelper.Get($"amazon_{this.mqTaskInfo.Shop.ShopName}_{this.mqTaskInfo.Shop.SellerID}");
                                    // An empty token skips the work but falls through to the ack,
                                    // so the message is dropped.
                                    if (!string.IsNullOrEmpty(accessToken))
                                    {
                                        AmazonAccessTokenItem amazonAccessTokenItem = JsonConvert.DeserializeObject<AmazonAccessTokenItem>(accessToken);
                                        this.AccessToken = amazonAccessTokenItem.AccessToken;
                                            // An exception from these three calls skips the ack
                                            // and reaches the catch below.
                                            this.SaveData();
                                            this.SetMQData();
                                            this.SaveTaskLog();

                                    }
                                }
                                // Reached only without an exception. It acks processed messages as
                                // well as those skipped for an empty body or a missing token.
                                channel.BasicAck(result.DeliveryTag, false);
                            }
                        }
                        catch (Exception ex)
                        {
                                // Both phrases must appear; an Unauthorized error without the
                                // access-denied text stays unacked and is redelivered after the
                                // channel closes. result is non-null here because every throwing
                                // step sits inside its null check.
                                if (ex.Message.Contains("Unauthorized") && ex.Message.Contains("Access to requested resource is denied"))
                                {
                                    channel.BasicAck(result.DeliveryTag, false);
                                }
                                
                            // If deserialization failed, Shop may be null here; its columns are
                            // then left empty.
                            OperationsLogs operationsLogs = new OperationsLogs()
                            {
                                Content = ex.Message + ex.StackTrace,

                                CreateTime = System.DateTime.Now,
                                ShopName = this.mqTaskInfo?.Shop?.ShopName,
                                Type = Entity.Enums.LogType.采集信息.GetHashCode(),
                                TaskName = mqTaskInfo?.TaskType?.TaskName,
                                TaskParam = mqTaskInfo?.Task?.ParamsString
                            };
                            // If this Save throws, the outer catch handles it.
                            this.DatabaseLogService.Save(operationsLogs);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                loggers.Error(ex.Message);
                loggers.Error(ex.StackTrace);
                // When Shop is null, only the NLog lines above are written and no database row is
                // saved.
                if (this.mqTaskInfo.Shop != null)
                {
                    loggers.Error("参数为：店铺ID:" + this.mqTaskInfo.Shop.SellerID + "ParamsString:" + this.mqTaskInfo.Task.ParamsString);
                    OperationsLogs operationsLogs = new OperationsLogs()
                    {
                        Content = ex.Message + ex.StackTrace,

                        CreateTime = System.DateTime.Now,
                        ShopName = this.mqTaskInfo.Shop.ShopName,
                        Type = Entity.Enums.LogType.采集信息.GetHashCode(),
                        TaskName = this.mqTaskInfo.TaskType.TaskName,
                        TaskParam = this.mqTaskInfo.Task.ParamsString
                    };
                    this.DatabaseLogService.Save(operationsLogs);
                }
            }

        }
        /// <summary>
        /// 手动Ack
        /// </summary>
        protected virtual void MQAck(IModel channel, BasicGetResult result)
        {



        }
        /// <summary>
        /// Runs with mqTaskInfo and AccessToken set for the current message.
        /// </summary>
        protected abstract void SaveData();
        protected virtual void SetMQData()
        { }
        protected void SaveTaskLog()
        {
            // Writes nothing when the message has no shop; when it has one, TaskType and Task must
            // also be set.
            if (this.mqTaskInfo.Shop != null)
            {
                var taskLog = new TaskProcessLog()
                {
                    CreateTime = System.DateTime.Now,
                    ServerName = ServerName,
                    ShopName = this.mqTaskInfo.Shop.ShopName,
                    TaskName = this.mqTaskInfo.TaskType.TaskName,
                    TaskParam = this.mqTaskInfo.Task.ParamsString,
                    UpdateTime = System.DateTime.Now
                };
                this.FileLogService.Save(taskLog);
            }
        }
    }
}
