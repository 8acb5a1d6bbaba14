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
using System.Collections.Generic;
using System.Text;

namespace Selmevan.Amazon.Task.ProcesserBase
{
    /// <summary>
    /// Collects deserialized messages of type T and their delivery tags; each Process call starts
    /// empty, reads at most one message and acks its tag.
    /// </summary>
    public abstract class TaskProcesserBatchBase<T> : TaskBase
    {
        /// <summary>
        /// Cleared at the start of each Process call, like Tag, whose delivery tags belong to that
        /// call's channel.
        /// </summary>
        protected List<T> mqTaskInfo;



        protected List<ulong> Tag { get; set; }
        public string QueueName { get; set; }
        public string VirtualHost { get; set; }
        public string ServerName { get; set; }
        public TaskProcesserBatchBase(string queueName, string virtualHost)
        {
            this.QueueName = queueName;
            this.VirtualHost = virtualHost;
            this.mqTaskInfo = new List<T>();
            this.Tag = new List<ulong>();
            ServerName = Appsettings.Instance.GetByKey("Servers:ServerName");
        }
        private ILogger logger = LogManager.GetLogger("TaskProcesserBatchBase");
        public void Process()
        {
            try
            {
                logger.Info("开始获取数据" + this.QueueName + "主机名" + this.VirtualHost);
                this.mqTaskInfo.Clear();
                this.Tag.Clear();
                using (IConnection conn = RabbitMqClientFactory.getConnectionFactory(this.VirtualHost))
                {
                    using (IModel channel = RabbitMqClientFactory.CreateModel(conn))
                    {
                        channel.ContinuationTimeout = TimeSpan.FromSeconds(5);
                        // The message stays unacked until the loop below, so a failure in SaveData
                        // leaves it to be redelivered.
                        BasicGetResult result = channel.BasicGet(QueueName, false);
                        if (result != null)
                        {
                            IBasicProperties properties = result.BasicProperties;
                            byte[] body = result.Body.ToArray();
                            string jsonMQTaskInfo = Encoding.UTF8.GetString(body);
                            // The tag is kept for an empty body too, so that message is acked
                            // and consumed below rather than fetched again on every poll.
                            this.Tag.Add(result.DeliveryTag);
                            if (!string.IsNullOrEmpty(jsonMQTaskInfo))
                            {
                                // Adds a null entry if the body is the JSON literal null.
                                this.mqTaskInfo.Add(JsonConvert.DeserializeObject<T>(jsonMQTaskInfo));
                                this.SaveData();

                            }
                            logger.Info("结束！获取到" + this.mqTaskInfo.Count);
                            foreach (var tag in Tag)
                            {
                                channel.BasicAck(tag, false);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the file log, with no database entry and no message
                // details.
                logger.Error("队列名称：" + this.QueueName);
                logger.Error("错误信息：" + ex.Message + ex.StackTrace);
            }
        }
        protected abstract void SaveData();
    }
}
