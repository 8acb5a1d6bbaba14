using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Threading.Tasks;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 消息队列任务信息
    /// </summary>
    public class MQTaskInfo
    {
        /// <summary>
        /// Order of this message among others; nothing here checks that it is unique.
        /// </summary>
        public int SequenceNumber { get; set; }
        /// <summary>
        /// 店铺信息
        /// </summary>
        public AmazonShop Shop { get; set; }
        /// <summary>
        /// 任务
        /// </summary>
        public TaskInfo Task { get; set; }
        /// <summary>
        /// 任务分类
        /// </summary>
        public TaskType TaskType { get; set; }
        /// <summary>
        /// 终端节点
        /// </summary>
        public AmazonEndpoint Endpoint { get; set; }
        /// <summary>
        /// 市场
        /// </summary>
        public List<AmazonMarketplace> AmazonMarketplaces { get; set; }
    }
}
