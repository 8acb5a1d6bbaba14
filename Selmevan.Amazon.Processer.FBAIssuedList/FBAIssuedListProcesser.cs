/*
 * Gathers the batched items in mqTaskInfo, each a list of shipment ID strings, merges them into
 * one list and passes it in a single call to FBAIntegrationStockService.AddFBAIssuedList.
 */
using Selmevan.Amazon.Services.Processer;
using Selmevan.Amazon.Task.ProcesserBase;
using System.Collections.Generic;

namespace Selmevan.Amazon.Processer.FBAIssuedList
{
    /// <summary>
    /// FBA已发货数据消费者类
    /// </summary>
    public class FBAIssuedListProcesser : TaskProcesserBatchBase<List<string>>
    {
        public FBAIssuedListProcesser(string queueName, string virtualHost)
            : base(queueName, virtualHost)
        {

        }
        protected override void SaveData()
        {
            // A null batch skips saving entirely.
            if (mqTaskInfo != null)
            {
                List<string> fbaShipmentIds = new List<string>();
                // Merges the IDs in batch order, so [a,b] and [c] become [a,b,c]; duplicates are
                // kept.
                foreach (var item in mqTaskInfo)
                {
                    fbaShipmentIds.AddRange(item);
                }
                FBAIntegrationStockService service = new FBAIntegrationStockService();
                service.AddFBAIssuedList(fbaShipmentIds);
            }
        }
    }
}
