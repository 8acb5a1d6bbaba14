using AppsettingsHelper;
using RabbitMQ.Client;

namespace Selmevan.Amazon.Services
{
    /// <summary>
    /// RabbitMQ连接工厂: the broker host, port, user and password come from the RabbitMQ section
    /// of appsettings.json; each call opens a new connection to the given virtual host.
    /// </summary>
    public static class RabbitMqClientFactory
    {
        public static IConnection getConnectionFactory(string virtualHost)
        {
            var factory = new ConnectionFactory
            {
                HostName = Appsettings.Instance.GetByKey("RabbitMQ:HostName"),
                Port = int.TryParse(Appsettings.Instance.GetByKey("RabbitMQ:Port"), out var port) ? port : AmqpTcpEndpoint.UseDefaultPort,
                UserName = Appsettings.Instance.GetByKey("RabbitMQ:UserName"),
                Password = Appsettings.Instance.GetByKey("RabbitMQ:Password"),
                VirtualHost = virtualHost
            };
            return factory.CreateConnection();
        }

        public static IModel CreateModel(IConnection connection)
        {
            return connection.CreateModel();
        }
    }
}
