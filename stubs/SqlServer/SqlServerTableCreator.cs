// stubs/SqlServer stands in for SQL Server on SQLite: this file stands in for the setup step of a
// SQL Server database. When a DbContext opens a database file holding none of its tables, the
// tables are created from the context's maps, once per file and context type per process.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Microsoft.EntityFrameworkCore
{
    internal class SqlServerTableCreator : DbConnectionInterceptor
    {
        private static readonly object Sync = new object();
        private static readonly HashSet<string> Checked = new HashSet<string>();

        public override void ConnectionOpened(DbConnection connection, ConnectionEndEventData eventData)
        {
            EnsureTables(connection, eventData.Context);
        }

        public override Task ConnectionOpenedAsync(DbConnection connection, ConnectionEndEventData eventData, CancellationToken cancellationToken = default)
        {
            EnsureTables(connection, eventData.Context);
            return Task.CompletedTask;
        }

        private static void EnsureTables(DbConnection connection, DbContext context)
        {
            if (context == null)
                return;
            string file = connection.DataSource;
            bool inMemory = string.IsNullOrEmpty(file) || file == ":memory:";
            string key = (inMemory ? file : Path.GetFullPath(file)) + "|" + context.GetType().FullName;
            lock (Sync)
            {
                if (!inMemory && Checked.Contains(key))
                    return;
                // Added before the work, so nothing that runs during it checks the file again.
                Checked.Add(key);
                try
                {
                    HashSet<string> existing = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    using (DbCommand command = connection.CreateCommand())
                    {
                        command.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table'";
                        using (DbDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                                existing.Add(reader.GetString(0));
                        }
                    }
                    IEnumerable<string> tables = context.Model.GetEntityTypes()
                        .Select(e => e.GetTableName())
                        .Where(t => t != null);
                    if (tables.Any(existing.Contains))
                        return;
                    // The script is run on the opened connection itself, not through EF, so no EF
                    // connection or command event fires while the tables are made.
                    string script = context.Database.GenerateCreateScript();
                    using (DbCommand command = connection.CreateCommand())
                    {
                        command.CommandText = script;
                        command.ExecuteNonQuery();
                    }
                }
                catch
                {
                    Checked.Remove(key);
                    throw;
                }
            }
        }
    }
}
