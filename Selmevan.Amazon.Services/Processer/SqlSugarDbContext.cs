using System.Collections.Generic;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Services.Processer.Common;

namespace Selmevan.Amazon.Services.Processer
{
    /// <summary>
    /// 订单数据写入: orders, their addresses, items and amounts, each insert saved at once.
    /// </summary>
    public class SqlSugarDbContext : BaseWebService
    {
        /// <summary>
        /// Returns the id the database gave the address.
        /// </summary>
        public int AddOrderAddress(OrderAddress address)
        {
            DbContext.OrderAddress.Add(address);
            DbContext.SaveChanges();
            return address.Id;
        }

        public void AddOrder(List<Orders> list)
        {
            AppsettingsHelper.AmazonConfig.AmazonSqlConStr.BulkCopy("Orders", list);
        }

        public void AddOrderItem(List<OrderItem> list)
        {
            DbContext.OrderItem.AddRange(list);
            DbContext.SaveChanges();
        }

        /// <summary>
        /// Returns the id the database gave the amount.
        /// </summary>
        public int AddMoneys(Moneys moneys)
        {
            var money = new Money { CurrencyCode = moneys.CurrencyCode, Amount = moneys.Amount };
            DbContext.Money.Add(money);
            DbContext.SaveChanges();
            return money.Id;
        }
    }
}
