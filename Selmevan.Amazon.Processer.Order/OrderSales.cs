/*
 * Loads sales lines in four order statuses over a fixed time window from OrderService, then splits
 * them by SKU. Lines with a numeric SKU are published to the MSKU sales queue in batches. The rest
 * are serialized to JSON and sent to the ERP irregular-mapping API in one call. Nothing is
 * returned, and an empty result publishes nothing.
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

namespace Selmevan.Amazon.Processer.Order
{
    public class OrderSales
    {
        public void PublishSales()
        {
            var mskuSales = new List<SalesInfo>();
            var fnskuSales = new List<SalesInfo>();
            // Only lines in these four statuses are requested from the service.
            List<string> statusList = new List<string>() { "Shipped", "Unshipped", "PartiallyShipped", "InvoiceUnconfirmed" };//未发货 ，部分发货

            // Both bounds are fixed literals, so every call queries the same window; endTime is
            // passed before start.
            var endTime = Convert.ToDateTime("2022-08-01");
            var start = Convert.ToDateTime("2022-08-19 09:30:00");
            var list = new OrderService().GetSalesInfos(statusList, endTime, start);
            if (list.Count > 0)
            {
                foreach (var row in list)
                {
                    // Lines whose SKU parses to a positive int go to the queue; non-numeric,
                    // empty, zero, negative or out-of-range SKUs fail the check and go to the ERP
                    // for remapping.
                    int sku = 0;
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
                    // (Count + 99) / 100 is ceiling division: 250 lines give 349 / 100 = 3
                    // batches, and Skip(i * 100).Take(100) yields slices of 100, 100 and 50.
                    for (int i = 0; i < (mskuSales.Count + 99) / 100; i++)
                    {
                      var batch =  mskuSales.Skip(i * 100).Take(100).ToList();
                        new MQTaskService().AddTaskInfoToMQForList(AppsettingsHelper.QueueNameConfig.AmazonMskuSales, batch, AppsettingsHelper.QueueNameConfig.SalesVirtualHost);

                    }
                }
                if (fnskuSales.Count > 0)
                {
                    // All unmatched lines go to the ERP in a single call, without batching.
                    AppsettingsHelper.ErpApi.SetIrregularMapping(JsonConvert.SerializeObject(fnskuSales));
                }

            }
        }
    }
}
