/*
 * Runs the same SKU split and routing as OrderSales.PublishSales, but for the items of one order
 * looked up by a fixed order id instead of a status and time query. Numeric-SKU items go to the
 * MSKU sales queue in messages of at most 100 items. All other items are sent as one JSON array to
 * the ERP irregular-mapping API.
 */
using Newtonsoft.Json;
using NLog;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Services.Processer;
using System;
using System.Collections.Generic;
using System.Linq;
using AppsettingsHelper;
using Selmevan.Amazon.Services;
using Selmevan.Amazon.Task.ProcesserBase;
using Selmevan.Amazon.Service.RespApi;
using Selmevan.Amazon.Task;


namespace Selmevan.Amazon.Processer.Order
{
    public class PublishSales
    {
        public void Get()
        {
            var orderId = "112-5365395-9452230";

            var list = new OrderService().GetOrderItems(orderId);

            var mskuSales = new List<SalesInfo>();
            var fnskuSales = new List<SalesInfo>();
            // With no items for the order, nothing is queued or sent.
            if (list.Count() > 0)
            {
                foreach (var row in list)
                {
                    int sku = 0;
                    // On a failed parse TryParse sets sku to 0, which sends the item to the ERP
                    // list.
                    int.TryParse(row.Sku, out sku);
                    if (sku > 0)
                    {
                        mskuSales.Add(row);
                    }
                    else
                    {
                        fnskuSales.Add(row);
                    }
                }
                if (mskuSales.Count > 0)
                {
                    // Exactly 100 items make one message and 101 make two, the second holding a
                    // single item.
                    for (int i = 0; i < (mskuSales.Count + 99) / 100; i++)
                    {
                        var batch = mskuSales.Skip(i * 100).Take(100).ToList();
                        new MQTaskService().AddTaskInfoToMQForList(AppsettingsHelper.QueueNameConfig.AmazonMskuSales, batch, AppsettingsHelper.QueueNameConfig.SalesVirtualHost);
                    }
                }
                if (fnskuSales.Count > 0)
                {
                    AppsettingsHelper.ErpApi.SetIrregularMapping(JsonConvert.SerializeObject(fnskuSales));
                }
            }
        }
    }
}
