// stubs/SqlServer stands in for SQL Server on SQLite: a relative database file in a connection
// string is taken beside the running program (as appsettings.json is), and its folder is made.
// Each file is put in write-ahead-log mode once per process, so that readers and the one writer of
// a file do not block each other, as they don't on SQL Server.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;

namespace Microsoft.EntityFrameworkCore
{
    internal static class SqlServerConnectionString
    {
        private static readonly object Sync = new object();
        private static readonly HashSet<string> Prepared = new HashSet<string>();

        internal static string Resolve(string connectionString)
        {
            var builder = new SqliteConnectionStringBuilder(connectionString);
            if (string.IsNullOrEmpty(builder.DataSource) || builder.DataSource == ":memory:")
                return connectionString;
            builder.DataSource = Path.GetFullPath(builder.DataSource, AppContext.BaseDirectory);
            lock (Sync)
            {
                if (!Prepared.Contains(builder.DataSource))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(builder.DataSource));
                    using (var connection = new SqliteConnection(builder.ToString()))
                    using (var command = connection.CreateCommand())
                    {
                        connection.Open();
                        command.CommandText = "PRAGMA journal_mode=WAL";
                        command.ExecuteNonQuery();
                    }
                    Prepared.Add(builder.DataSource);
                }
            }
            return builder.ToString();
        }
    }
}
