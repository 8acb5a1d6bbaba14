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
            // The file's write lock is taken at once, as a later upgrade from a read could wait on
            // another writer that waits on this one. Inside this thread's own open EF transaction,
            // which holds that lock and which a bulk copy writes through, it stays deferred.
            bool deferred = Microsoft.EntityFrameworkCore.SqlServerTransactionRegistry.Find(DataSource) != null;
            return new SqlTransaction(this, base.BeginTransaction(deferred));
        }
    }
}
