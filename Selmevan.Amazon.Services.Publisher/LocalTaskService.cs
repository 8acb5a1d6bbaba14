/*
 * Reads enabled task definitions and writes task changes back through the inherited context.
 * GetTaskInfoList joins enabled tasks with their enabled type and shop. It then loads those shops'
 * endpoints and marketplaces in two further queries and matches them in memory, while UpdateTask
 * persists one edited task.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Selmevan.Amazon.Entity;
using System.Collections.Generic;
using System.Linq;

namespace Selmevan.Amazon.Services.Publisher
{
    public class LocalTaskService : BaseWebService
    {
        /// <summary>
        /// Only task types with IsEnable set are returned; the filter runs in the query.
        /// </summary>
        public IList<TaskType> GetTaskTypeList()
        {
            return DbContext.TaskType.Where(x => x.IsEnable).ToList();
        }


        /// <summary>
        /// 按任务类型名称取出待发布的任务: one per enabled task of an enabled shop, with the shop,
        /// its endpoint and marketplaces. The tasks stay tracked, so UpdateTask saves changes to them.
        /// </summary>
        public List<MQTaskInfo> GetTaskInfoList(string taskName)
        {
            var tasks = (from task in DbContext.TaskInfo
                         join type in DbContext.TaskType on task.TaskTypeId equals type.Id
                         join shop in DbContext.AmazonShops on task.ShopID equals shop.ShopId
                         where type.TaskName == taskName && type.IsEnable && task.IsEnable && shop.IsEnable
                         select new { task, type, shop }).ToList();
            // Distinct endpoint ids let each of the two lookups below run as a single query
            // instead of one per task.
            var endpointIds = tasks.Select(x => x.shop.EndpointId).Distinct().ToList();
            var endpoints = DbContext.AmazonEndpoints.Where(x => endpointIds.Contains(x.EndpointId)).ToList();
            var marketplaces = DbContext.AmazonMarketplaces.Where(x => endpointIds.Contains(x.EndpointId)).ToList();
            return tasks.Select(x => new MQTaskInfo
            {
                SequenceNumber = AppsettingsHelper.Sequence.SequenceNuber,
                Shop = x.shop,
                Task = x.task,
                TaskType = x.type,
                Endpoint = endpoints.FirstOrDefault(e => e.EndpointId == x.shop.EndpointId),
                AmazonMarketplaces = marketplaces.Where(m => m.EndpointId == x.shop.EndpointId).ToList()
            }).ToList();
        }

        public bool UpdateTask(TaskInfo info)
        {
            // Update marks the whole entity as modified, so all its columns are written. The
            // method returns true whenever it returns; a failed save surfaces as an exception.
            DbContext.TaskInfo.Update(info);
            DbContext.SaveChanges();
            return true;
        }

    }
}
