/*
 * Flattens a batch of queued messages, each a list of strings, into one list and hands it to
 * FBAIntegrationStockService.AddFBAIssuedList in a single call.
 */
using System.Collections.Generic;
using Selmevan.Amazon.Services.Processer;
using Selmevan.Amazon.Task.ProcesserBase;

namespace Selmevan.Amazon.Processer.FBAIssuedList
{
    public class FBAIssuedListProcesser : TaskProcesserBatchBase<List<string>>
    {
        public FBAIssuedListProcesser(string queueName, string virtualHost) : base(queueName, virtualHost)
        {

        }

        protected override void SaveData()
        {
            // A null batch skips saving entirely.
            if (mqTaskInfo != null)
            {
                var allList = new List<string>();
                foreach (var item in mqTaskInfo)
                {
                    // Entries are appended in batch order with duplicates kept, so the service
                    // receives one combined list.
                    allList.AddRange(item);
                }
                var fbaIntegrationStockService = new FBAIntegrationStockService();
                fbaIntegrationStockService.AddFBAIssuedList(allList);
            }
        }
    }
}
