using System.Collections.Generic;
using Newtonsoft.Json;
using RabbitMQ.Client;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Services
{
    /// <summary>
    /// 任务消息服务: puts tasks on RabbitMQ as JSON.
    /// </summary>
    public class MQTaskService
    {
        /// <summary>
        /// Each task becomes one message on the queue named by its task type.
        /// </summary>
        public void AddTaskInfoToMQ(List<MQTaskInfo> list, string virtualHost = "/")
        {
            using (IConnection connection = RabbitMqClientFactory.getConnectionFactory(virtualHost))
            using (IModel channel = RabbitMqClientFactory.CreateModel(connection))
            {
                foreach (var item in list)
                {
                    RabbitUtil.Publish(channel, item.TaskType.TaskName, JsonConvert.SerializeObject(item));
                }
            }
        }

        /// <summary>
        /// Each item becomes one message on the given queue.
        /// </summary>
        public void AddTaskInfoToMQ(string queueName, List<SettlementReportItem> list)
        {
            using (IConnection connection = RabbitMqClientFactory.getConnectionFactory("/"))
            using (IModel channel = RabbitMqClientFactory.CreateModel(connection))
            {
                foreach (var item in list)
                {
                    RabbitUtil.Publish(channel, queueName, JsonConvert.SerializeObject(item));
                }
            }
        }

        /// <summary>
        /// The whole list becomes one message.
        /// </summary>
        public void AddTaskInfoToMQForList<T>(string queueName, List<T> list, string virtualHost = "/")
        {
            new RabbitUtil().publishMsg(queueName, JsonConvert.SerializeObject(list), virtualHost);
        }
    }
}
