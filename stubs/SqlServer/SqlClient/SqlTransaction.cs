// stubs/SqlServer stands in for SQL Server on SQLite: this file stands in for
// Microsoft.Data.SqlClient.SqlTransaction, wrapping the SQLite transaction of a SqlConnection.
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Microsoft.Data.SqlClient
{
    public class SqlTransaction : DbTransaction
    {
        private readonly SqlConnection connection;

        internal SqlTransaction(SqlConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        /// <summary>
        /// The SQLite transaction to set on SqliteCommand.Transaction.
        /// </summary>
        public SqliteTransaction Inner { get; }

        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;

        protected override DbConnection DbConnection => connection;

        public override void Commit()
        {
            Inner.Commit();
        }

        public override void Rollback()
        {
            Inner.Rollback();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
