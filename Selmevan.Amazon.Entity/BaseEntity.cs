/*
 * Shared base for Order, Orders, OrderAddress and OrderItem, giving each a creation time, update
 * time and server name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 基础类
    /// </summary>
    public class BaseEntity
    {
        public DateTime CreateTime { get; set; }

        public DateTime UpdateTime { get; set; }

        public string ServerName { get; set; }
    }
}
