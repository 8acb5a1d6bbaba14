/*
 * Pulls at most one message per Process call from a queue on virtual host "/", and runs the
 * subclass's SaveData, SetMQData and SaveTaskLog for its shop only when no other worker holds that
 * shop's run flag. The token and the run flag live in Redis under the same
 * amazon_{ShopName}_{SellerID} key, read through two RedisHelper instances built in the
 * constructor. A missing token or an empty body acks the message without work. A flag that is
 * already set returns without an ack, so the broker requeues the message when the channel closes.
 * Any exception skips the ack, and the finally block clears the flag only if this call set it.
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
    public abstract class TaskProcesserBaseOrderItem : TaskBase
    {
        /// <summary>
        /// Built with 4 in the constructor and reused across calls to read tokens.
        /// </summary>
        private RedisHelper tokenRedisHelper;
        /// <summary>
        /// Built with 5; holds serialized AmazonOrderRunStatus values under the same keys as the
        /// tokens.
        /// </summary>
        private RedisHelper runFlagRedisHelper;
        private ILogger loggers = LogManager.GetLogger("TaskProcesserBase");
        public TaskProcesserBaseOrderItem()
        { }

        protected MQTaskInfo mqTaskInfo;
        protected ulong Tag { get; set; }
        public string QueueName { get; set; }

        public string ServerName { get; set; }
        public string AccessToken { get; set; }
        public TaskProcesserBaseOrderItem(string queueName)
        {
            this.QueueName = queueName;
            this.mqTaskInfo = new MQTaskInfo();
            ServerName = Appsettings.Instance.GetByKey("Servers:ServerName");
            this.DatabaseLogService = new DatabaseLogService();
            this.FileLogService = new FileLogService();
            this.AmazonRestApiServices = new AmazonRestApiService();
            tokenRedisHelper = new AppsettingsHelper.RedisHelper(4);
            runFlagRedisHelper = new RedisHelper(5);
        }



        protected AmazonRestApiService AmazonRestApiServices;
        public void Process()
        {
            // Set only after this call's GETSET found no running flag, so finally never clears a
            // flag that another worker owns.
            bool lockTaken = false;
            try
            {
                using (IConnection conn = RabbitMqClientFactory.getConnectionFactory("/"))
                {
                    using (IModel channel = RabbitMqClientFactory.CreateModel(conn))
                    {
                        channel.ContinuationTimeout = TimeSpan.FromSeconds(5);
                        // With autoAck false the message stays unacknowledged until BasicAck, and
                        // it goes back to the queue if the channel closes first.
                        BasicGetResult result = channel.BasicGet(QueueName, false);
                        if (result != null)
                        {
                            IBasicProperties properties = result.BasicProperties;
                            byte[] body = result.Body.ToArray();
                            string jsonMQTaskInfo = Encoding.UTF8.GetString(body);
                            if (!string.IsNullOrEmpty(jsonMQTaskInfo))
                            {
                                this.mqTaskInfo = JsonConvert.DeserializeObject<MQTaskInfo>(jsonMQTaskInfo);
                                var key = $"amazon_{this.mqTaskInfo.Shop.ShopName}_{this.mqTaskInfo.Shop.SellerID}";
                                var accessToken = tokenRedisHelper.Get(key);
                                if (!string.IsNullOrEmpty(accessToken))
                                {
                                    // One GETSET sets the flag and reads the one before it, so
                                    // of two workers only one can see it unset and run.
                                    string previousRunStatus = runFlagRedisHelper.GetDB().StringGetSet(key, JsonConvert.SerializeObject(new AmazonOrderRunStatus()
                                    {
                                        IsRunning = true
                                    }));
                                    // An absent key yields null, which counts as not running, so
                                    // the first run for a shop takes the flag.
                                    if (!string.IsNullOrEmpty(previousRunStatus))
                                    {
                                        AmazonOrderRunStatus amazonOrderRunStatus = JsonConvert.DeserializeObject<AmazonOrderRunStatus>(previousRunStatus);
                                        if (amazonOrderRunStatus != null && amazonOrderRunStatus.IsRunning)
                                        {
                                            // Leaves through both using blocks: the channel closes
                                            // with the message unacked, and lockTaken is still
                                            // false, so finally leaves the other worker's flag
                                            // set.
                                            return;
                                        }
                                    }

                                    lockTaken = true;
                                    // No expiry is compared here; whatever token is stored is
                                    // used.
                                    AmazonAccessTokenItem amazonAccessTokenItem = JsonConvert.DeserializeObject<AmazonAccessTokenItem>(accessToken);
                                    this.AccessToken = amazonAccessTokenItem.AccessToken;
                                    this.SaveData();
                                    this.SetMQData();
                                    this.SaveTaskLog();

                                }
                            }
                            // Also reached when the token is missing or the body is empty, so such
                            // a message is dropped without work.
                            channel.BasicAck(result.DeliveryTag, false);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // With no inner catch, every failure lands here, including those from SaveData,
                // and the message stays unacked.
                loggers.Error(ex.Message);
                loggers.Error(ex.StackTrace);
                // If the failure happened before a message was read, or the message has no shop,
                // its missing parts are left empty here.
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
                this.DatabaseLogService.Save(operationsLogs);
            }
            finally
            {
                // Runs after the catch and after the channel is disposed. Shop is non-null
                // whenever lockTaken is true, because the key was built from it first.
                if (lockTaken)
                {
                    var key = $"amazon_{this.mqTaskInfo.Shop.ShopName}_{this.mqTaskInfo.Shop.SellerID}";
                    // Overwrites the flag with IsRunning false rather than deleting it, so the
                    // next GETSET reads a not-running status.
                    runFlagRedisHelper.Set(key, JsonConvert.SerializeObject(new AmazonOrderRunStatus()
                    {
                        IsRunning = false
                    }));
                }
            }

        }

        /// <summary>
        /// Runs while this instance holds the shop's run flag.
        /// </summary>
        protected abstract void SaveData();
        protected virtual void SetMQData()
        { }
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
