/*
 * Runs two publishing steps in order at startup: the FBA stock report publisher first, then the
 * order publisher, each through its Publish method.
 */
using System.Threading.Tasks;

namespace AmazonTaskPublisher
{
    class Program
    {
        static void Main(string[] args)
        {
            var publish = new Selmevan.Amazon.Publishers.TaskPublisher();



            var stockReport = new Selmevan.Amazon.Publisher.Report.FBAStockReportPublisher();
            stockReport.Publish();


            // Declared as TaskPublishBase, so Publish is called through the shared base type
            // rather than the concrete order class.
            Selmevan.Amazon.Task.PublisherBase.TaskPublishBase order = new Selmevan.Amazon.Publisher.Order.OrderPulisher();
            order.Publish();


            Selmevan.Amazon.Task.PublisherBase.TaskPublishBase ship = new Selmevan.Amazon.Publishers.UpdateShipDataItem();


            var apiService = new Selmevan.Amazon.Service.RespApi.AmazonReportApiService();

            Selmevan.Amazon.Task.PublisherBase.TaskPublishBase orderRepair = new Selmevan.Amazon.Publisher.Order.OrderRepair();
        }
    }
}
