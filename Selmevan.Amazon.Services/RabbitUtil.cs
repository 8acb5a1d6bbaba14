/*
 * Publishes one UTF-8 text message to a named queue, opening a new connection and channel for each
 * call and disposing both once the send returns.
 */
using System.Text;
using RabbitMQ.Client;

namespace Selmevan.Amazon.Services
{
    /// <summary>
    /// 发布消息到队列: the queue is declared durable if missing and the message is persistent.
    /// </summary>
    public class RabbitUtil
    {
        public void publishMsg(string queueName, string msg, string virtualHost = "/")
        {
            using (IConnection connection = RabbitMqClientFactory.getConnectionFactory(virtualHost))
            using (IModel channel = RabbitMqClientFactory.CreateModel(connection))
            {
                Publish(channel, queueName, msg);
            }
        }

        internal static void Publish(IModel channel, string queueName, string msg)
        {
            // The queue is durable, not exclusive and not auto-deleted; if it already exists with
            // other flags, the broker rejects the declare.
            channel.QueueDeclare(queueName, true, false, false, null);
            IBasicProperties properties = channel.CreateBasicProperties();
            properties.Persistent = true;
            // The empty exchange name is the default exchange, which routes by queue name.
            channel.BasicPublish("", queueName, properties, Encoding.UTF8.GetBytes(msg));
        }
    }
}
