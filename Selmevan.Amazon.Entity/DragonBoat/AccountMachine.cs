using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity.DragonBoat
{
    /// <summary>
    /// 账号机器表
    /// </summary>
    public class AccountMachine
    {
        /// <summary>
        /// id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 机器Key 每台电脑配置值唯一，用于服务驱动
        /// </summary>
        public string MachineNumber { get; set; }

        /// <summary>
        /// 机器名称
        /// </summary>
        public string MachineName { get; set; }

        /// <summary>
        /// 账号机器是否启用
        /// </summary>
        public bool IsEnable { get; set; }

        /// <summary>
        /// 账号机器唯一标识 
        /// </summary>
        public string AccountMachineGuid { get; set; }

        /// <summary>
        /// 服务处理时间
        /// </summary>
        public DateTime? ServiceExecuteTime { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
