// stubs/SqlServer stands in for SQL Server on SQLite: SQL Server lets a second connection write
// other tables while a DbContext's transaction is open; SQLite allows one writer per file. So the
// open EF transactions are recorded per database file and thread, and SqlBulkCopy writes through
// the one its own thread has open on its file instead of waiting on it. Other threads' transactions
// are waited on as SQL Server's locks would be.
using System;
using System.Collections.Concurrent;
using System.Data.Common;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Microsoft.EntityFrameworkCore
{
    internal class SqlServerTransactionRegistry : DbTransactionInterceptor
    {
        private static readonly ConcurrentDictionary<(string, int), DbTransaction> Open = new ConcurrentDictionary<(string, int), DbTransaction>();

        /// <summary>
        /// The EF transaction that the calling thread has open on the database file, or null.
        /// </summary>
        internal static DbTransaction Find(string dataSource)
        {
            return Open.TryGetValue((dataSource, Environment.CurrentManagedThreadId), out var transaction) && transaction.Connection != null ? transaction : null;
        }

        public override DbTransaction TransactionStarted(DbConnection connection, TransactionEndEventData eventData, DbTransaction result)
        {
            Open[(connection.DataSource, Environment.CurrentManagedThreadId)] = result;
            return result;
        }

        public override void TransactionCommitted(DbTransaction transaction, TransactionEndEventData eventData)
        {
            Remove(transaction);
        }

        public override void TransactionRolledBack(DbTransaction transaction, TransactionEndEventData eventData)
        {
            Remove(transaction);
        }

        public override void TransactionFailed(DbTransaction transaction, TransactionErrorEventData eventData)
        {
            Remove(transaction);
        }

        private static void Remove(DbTransaction transaction)
        {
            foreach (var item in Open)
            {
                if (item.Value == transaction)
                    Open.TryRemove(item.Key, out _);
            }
        }
    }
}
