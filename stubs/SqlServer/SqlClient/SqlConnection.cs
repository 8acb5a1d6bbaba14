// stubs/SqlServer stands in for SQL Server on SQLite: this file stands in for
// Microsoft.Data.SqlClient.SqlConnection. The connection string is a SQLite one naming a database file.
using Microsoft.Data.Sqlite;

namespace Microsoft.Data.SqlClient
{
    public class SqlConnection : SqliteConnection
    {
        public SqlConnection(string connectionString)
            : base(Microsoft.EntityFrameworkCore.SqlServerConnectionString.Resolve(connectionString))
        {
        }

        /// <summary>
        /// Starts a transaction on the connection; commands made with CreateCommand afterwards join it.
        /// </summary>
        public new SqlTransaction BeginTransaction()
        {
            // Deferred, so the transaction takes the file's write lock only when it first writes.
            return new SqlTransaction(this, base.BeginTransaction(true));
        }
    }
}
