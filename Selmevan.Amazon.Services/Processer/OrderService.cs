/*
 * Persists orders, order addresses, order items and money rows in AmazomDatabaseContext. Most
 * writes create a fresh context for each call, so a call saves only the entities passed to it.
 * GetOrder, Update, DelAddress and SaveMoney(List) instead share the inherited DbContext and
 * whatever is pending on it. Deletes by id skip change tracking and send raw DELETE statements,
 * with IN lists built by BuildInClause using one SQL parameter per id.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Selmevan.Amazon.Database.Processer;
using Selmevan.Amazon.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Selmevan.Amazon.Services.Processer
{
    public class OrderService : BaseWebService
    {
        private NLog.ILogger logger = NLog.LogManager.GetLogger("OrderService");

        public bool Save(Order model)
        {

            AmazomDatabaseContext db = new AmazomDatabaseContext();
            db.Orders.AddRange(model);
            return (db.SaveChanges()) > 0;
        }

        public bool Save(List<Order> model)
        {

            AmazomDatabaseContext db = new AmazomDatabaseContext();
            db.Orders.AddRange(model);
            return (db.SaveChanges()) > 0;
        }

        /// <summary>
        /// Unlike Save, this returns the number of state entries written rather than a bool.
        /// </summary>
        public async Task<int> SaveAsync(List<Order> model)
        {
            AmazomDatabaseContext context = new AmazomDatabaseContext();
            await context.Orders.AddRangeAsync(model);
            return await context.SaveChangesAsync();
        }

        /// <summary>
        /// Returns model.Id after saving; when the database generates the key, EF Core has filled
        /// it in by then.
        /// </summary>
        public int SaveAddress(OrderAddress model)
        {
            AmazomDatabaseContext db = new AmazomDatabaseContext();
            db.OrderAddress.Add(model);
            db.SaveChanges();
            return model.Id;
        }

        /// <summary>
        /// Contains is sent as an SQL IN list, so an empty idList returns no orders.
        /// </summary>
        public List<Order> GetOrderList(List<string> idList, string sellerId)
        {
            return new AmazomDatabaseContext().Orders.Where(x => idList.Contains(x.AmazonOrderId) && sellerId == x.SellerId).ToList();
        }

        /// <summary>
        /// Reads through the shared DbContext, the same context that Update saves through.
        /// </summary>
        public Order GetOrder(string amazonOrderId, string sellerId)
        {
            return DbContext.Orders.Where(x => amazonOrderId == x.AmazonOrderId && sellerId == x.SellerId).FirstOrDefault();
        }

        /// <summary>
        /// Update marks every property of model as modified, and the method returns true whenever
        /// SaveChanges does not throw.
        /// </summary>
        public bool Update(Order model)
        {
            DbContext.Orders.Update(model);
            DbContext.SaveChanges();
            return true;
        }


        /// <summary>
        /// Both removals go through one SaveChanges, so addresses and orders are deleted together
        /// or not at all. The passed entities need their keys set to be attached as deleted.
        /// </summary>
        public bool Del(List<OrderAddress> listAddress, List<Order> list)
        {
            AmazomDatabaseContext db = new AmazomDatabaseContext();
            db.OrderAddress.RemoveRange(listAddress);
            db.Orders.RemoveRange(list);
            return (db.SaveChanges()) > 0;
        }

        /// <summary>
        /// 按订单号和卖家删除订单
        /// </summary>
        /// <param name="idList"></param>
        /// <param name="sellerId"></param>
        /// <returns></returns>
        public bool Del(List<string> idList, string sellerId)
        {
            // For example, idList [A, B] gives in (@id0,@id1) with those values bound, followed by
            // @SellerId, where a null sellerId is bound as an empty string. Returns true when at
            // least one row was deleted.
            AmazomDatabaseContext db = new AmazomDatabaseContext();

            List<SqlParameter> parameters = new List<SqlParameter>();
            string deleteSql = $"delete [Orders] where AmazonOrderId in ({BuildInClause(idList, "id", parameters)}) and SellerId=@SellerId  ";
            parameters.Add(new SqlParameter("@SellerId", (object)sellerId ?? string.Empty));
            // Only the SQL text with parameter names is logged, not the bound ids.
            logger.Info("删除sql" + deleteSql);
            return db.Database.ExecuteSqlRaw(deleteSql, parameters.ToArray()) > 0;
        }


        //订单地址
        public List<OrderAddress> GetAddressesList(List<int> ids)
        {
            return new AmazomDatabaseContext().OrderAddress.Where(x => ids.Contains(x.Id)).ToList();
        }

        /// <summary>
        /// Only marks the addresses as deleted on the shared DbContext. They are removed by that
        /// context's next SaveChanges, for example from SaveMoney(List) or Update.
        /// </summary>
        public bool DelAddress(List<OrderAddress> list)
        {
            DbContext.OrderAddress.RemoveRange(list);
            return true;
        }

        public bool SaveOrderItem(OrderItem model)
        {
            AmazomDatabaseContext db = new AmazomDatabaseContext();
            db.OrderItem.AddRange(model);
            return (db.SaveChanges()) > 0;
        }

        public bool SaveOrderItem(List<OrderItem> model)
        {
            AmazomDatabaseContext db = new AmazomDatabaseContext();
            db.OrderItem.AddRange(model);
            return (db.SaveChanges()) > 0;
        }

        public int SaveMoney(Money model)
        {
            AmazomDatabaseContext db = new AmazomDatabaseContext();
            db.Money.Add(model);
            db.SaveChanges();
            return model.Id;
        }

        /// <summary>
        /// Saving the shared DbContext also writes any other changes pending there, such as
        /// DelAddress removals.
        /// </summary>
        public void SaveMoney(List<Money> model)
        {
            DbContext.Money.AddRange(model);
            DbContext.SaveChanges();
        }


        public List<OrderItem> GetOrderItemList(List<string> idList)
        {
            return new AmazomDatabaseContext().OrderItem.Where(x => idList.Contains(x.OrderItemId)).ToList();
        }

        /// <summary>
        /// Deletes by OrderItemId only; the other fields of the passed items are not used.
        /// </summary>
        public bool DelOrderItem(List<OrderItem> list)
        {
            AmazomDatabaseContext db = new AmazomDatabaseContext();
            List<SqlParameter> parameters = new List<SqlParameter>();
            return db.Database.ExecuteSqlRaw($"delete [OrderItem] where OrderItemId in ({BuildInClause(list.Select(x => x.OrderItemId), "id", parameters)})", parameters.ToArray()) > 0;
        }

        public bool DelOrderItem(List<string> list)
        {
            AmazomDatabaseContext db = new AmazomDatabaseContext();
            List<SqlParameter> parameters = new List<SqlParameter>();
            return db.Database.ExecuteSqlRaw($"delete [OrderItem] where OrderItemId in ({BuildInClause(list, "id", parameters)})", parameters.ToArray()) > 0;
        }

        /// <summary>
        /// Loads the TaskInfo with this id in a fresh context and overwrites its ParamsString with
        /// json. Nothing happens when no row matches.
        /// </summary>
        public void GetTaskInfo(int id,string json)
        {
            AmazomDatabaseContext db = new AmazomDatabaseContext();
            TaskInfo info= db.TaskInfo.Where(x => x.TaskInfoId == id).FirstOrDefault();
            if (info != null)
            {
                info.ParamsString = json;
                db.SaveChanges();
            }

        }

        private static string BuildInClause(IEnumerable<string> values, string prefix, List<SqlParameter> parameters)
        {
            List<string> names = new List<string>();
            foreach (string value in values)
            {
                string name = "@" + prefix + names.Count;
                names.Add(name);
                parameters.Add(new SqlParameter(name, (object)value ?? string.Empty));
            }
            // An empty input still yields @id0 bound to an empty string, which keeps in () valid
            // SQL and matches only empty ids.
            if (names.Count == 0)
            {
                string name = "@" + prefix + "0";
                names.Add(name);
                parameters.Add(new SqlParameter(name, string.Empty));
            }
            return string.Join(",", names);
        }

    }
}
