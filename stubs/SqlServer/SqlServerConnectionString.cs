// stubs/SqlServer stands in for SQL Server on SQLite: a relative database file in a connection
// string is taken beside the running program (as appsettings.json is), and its folder is made.
using System;
using System.IO;
using Microsoft.Data.Sqlite;

namespace Microsoft.EntityFrameworkCore
{
    internal static class SqlServerConnectionString
    {
        internal static string Resolve(string connectionString)
        {
            var builder = new SqliteConnectionStringBuilder(connectionString);
            if (string.IsNullOrEmpty(builder.DataSource) || builder.DataSource == ":memory:")
                return connectionString;
            builder.DataSource = Path.GetFullPath(builder.DataSource, AppContext.BaseDirectory);
            Directory.CreateDirectory(Path.GetDirectoryName(builder.DataSource));
            return builder.ToString();
        }
    }
}
