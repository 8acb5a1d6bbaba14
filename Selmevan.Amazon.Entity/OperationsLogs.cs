using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 操作日志
    /// </summary>
    public class OperationsLogs
    {
        /// <summary>
        /// Type codes: 1 task plan, 2 report download, 3 product read, 4 Excel work. Content and
        /// TaskParam are free text.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// {日志类型:1任务计划，2下载报告，3产品读取，4Excel操作}
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 操作内容
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 店铺
        /// </summary>
        public string ShopName { get; set; }
        /// <summary>
        /// 任务名称
        /// </summary>
        public string TaskName { get; set; }
        /// <summary>
        /// 携带参数
        /// </summary>
        public string TaskParam { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        
    }
}
