/*
 * Pulls at most one message per Process call from a RabbitMQ queue on virtual host "/", turns its
 * JSON body into an MQTaskInfo and runs a subclass's work for that shop. The shop's token is read
 * from Redis under amazon_{ShopName}_{SellerID} and must not be past its expiry time. SaveData,
 * SetMQData and SaveTaskLog then run in that order, sharing the mqTaskInfo and AccessToken fields
 * set just before them. The message is acked after that sequence, after an empty body, or after a
 * failure whose text contains "Unauthorized". Any other failure leaves it unacked and writes an
 * OperationsLogs row.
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
    public abstract class TaskProcesserBase : TaskBase
    {
        private ILogger loggers = LogManager.GetLogger("TaskProcesserBase");
        /// <summary>
        /// Sets nothing up, so QueueName, mqTaskInfo, ServerName and the log and REST services stay
        /// unset; Process needs the queueName constructor to fill them.
        /// </summary>
        public TaskProcesserBase()
        { }

        /// <summary>
        /// Replaced by each message's deserialized task; it starts as a new MQTaskInfo so the catch
        /// blocks have an object before any message arrives.
        /// </summary>
        protected MQTaskInfo mqTaskInfo;
        protected ulong Tag { get; set; }
        public string QueueName { get; set; }

        public string ServerName { get; set; }
        public string AccessToken { get; set; }
        public TaskProcesserBase(string queueName)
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
                        // Caps the wait for the broker's reply to channel operations at five
                        // seconds.
                        channel.ContinuationTimeout = TimeSpan.FromSeconds(5);
                        // With autoAck false the message stays unacknowledged until BasicAck
                        // below, and if the channel closes without an ack the broker returns it to
                        // the queue. A null result means the queue was empty, and nothing further
                        // happens.
                        BasicGetResult result = channel.BasicGet(QueueName, false);
                        try
                        {
                            if (result != null)
                            {
                                IBasicProperties properties = result.BasicProperties;
                                byte[] body = result.Body.ToArray();
                                string jsonMQTaskInfo = Encoding.UTF8.GetString(body);
                                // An empty body skips all work but still reaches the ack below, so
                                // it is removed from the queue.
                                if (!string.IsNullOrEmpty(jsonMQTaskInfo))
                                {
                                    this.mqTaskInfo = JsonConvert.DeserializeObject<MQTaskInfo>(jsonMQTaskInfo);
                                    var redisHelper = new RedisHelper(4);
                                    // Example: ShopName "ShopA" and SellerID "S1" give the key
                                    // "amazon_ShopA_S1". A null Shop throws here and lands in the
                                    // catch below without an ack.
                                    var accessToken = redisHelper.Get($"amazon_{this.mqTaskInfo.Shop.ShopName}_{this.mqTaskInfo.Shop.SellerID}");
                                    if (!string.IsNullOrEmpty(accessToken))
                                    {
                                        AmazonAccessTokenItem amazonAccessTokenItem = JsonConvert.DeserializeObject<AmazonAccessTokenItem>(accessToken);
                                        this.AccessToken = amazonAccessTokenItem.AccessToken;
                                        // An expired token throws like a missing one, so the
                                        // message is not acked and waits for a refreshed token.
                                        if (amazonAccessTokenItem.AccessTokenExpiresData > System.DateTime.Now)
                                        {
                                            // SaveData does the subclass's work, SetMQData does
                                            // nothing unless overridden, and SaveTaskLog writes a
                                            // TaskProcessLog; an exception from any of them skips
                                            // the ack.
                                            this.SaveData();
                                            this.SetMQData();
                                            this.SaveTaskLog();


                                        }
                                        else
                                        {
                                            throw new Exception("token已过期");
                                        }

                                    }
                                    else
                                    {
                                        throw new Exception("未找到token");

                                    }
                                }
                                // Reached only when nothing above threw; after this the broker
                                // drops the message.
                                channel.BasicAck(result.DeliveryTag, false);
                            }
                        }
                        catch (Exception ex)
                        {

                            // result is non-null here because every throwing step sits inside its
                            // null check. An error text containing "Unauthorized" acks the message
                            // so it is not redelivered, while the two token errors above lack that
                            // word and stay queued.
                            if(ex.Message.Contains("Unauthorized"))
                            {
                                channel.BasicAck(result.DeliveryTag, false);
                            }
                            // mqTaskInfo still holds the constructor's empty instance if
                            // deserialization failed, or is null, so its Shop, TaskType or Task
                            // may be null here; those columns are then left empty.
                            OperationsLogs operationsLogs = new OperationsLogs()
                            {
                                Content = ex.Message+ex.StackTrace,

                                CreateTime = System.DateTime.Now,
                                ShopName = this.mqTaskInfo?.Shop?.ShopName,
                                Type = Entity.Enums.LogType.采集信息.GetHashCode(),
                                TaskName = mqTaskInfo?.TaskType?.TaskName,
                                TaskParam = mqTaskInfo?.Task?.ParamsString
                            };
                            // If this Save or the ack above throws, the outer catch logs that
                            // second error.
                            this.DatabaseLogService.Save(operationsLogs);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached for connection or channel failures, and for errors raised inside the
                // inner catch.
                loggers.Error(ex.Message);
                loggers.Error(ex.StackTrace);
                // This runs for connection failures too, before any message was read, so
                // mqTaskInfo may still be the empty default; its missing parts are left empty.
                loggers.Error("参数为：店铺ID:" + this.mqTaskInfo?.Shop?.SellerID + "ParamsString:" + this.mqTaskInfo?.Task?.ParamsString);
                OperationsLogs operationsLogs = new OperationsLogs()
                {
                    Content = ex.Message + ex.StackTrace,

                    CreateTime = System.DateTime.Now,
                    ShopName = this.mqTaskInfo?.Shop?.ShopName,
                    Type = Entity.Enums.LogType.采集信息.GetHashCode(),
                    TaskName = this.mqTaskInfo?.TaskType?.TaskName,
                    TaskParam = this.mqTaskInfo?.Task?.ParamsString
                };
                // An exception from this Save is not caught and leaves Process.
                this.DatabaseLogService.Save(operationsLogs);
            }

        }

        /// <summary>
        /// Runs with mqTaskInfo and AccessToken already set for the current message.
        /// </summary>
        protected abstract void SaveData();

        protected virtual void SetMQData()
        { }

        /// <summary>
        /// Expects Shop, TaskType and Task all set; Process calls it only after Shop built the
        /// token key and SaveData returned.
        /// </summary>
        protected void SaveTaskLog()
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
