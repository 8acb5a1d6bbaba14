// stubs/SqlServer stands in for SQL Server on SQLite: this file stands in for
// Microsoft.Data.SqlClient.SqlBulkCopy. WriteToServer inserts the DataTable's rows with
// parameterised INSERTs on the given connection and transaction.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace Microsoft.Data.SqlClient
{
    public class SqlBulkCopy : IDisposable
    {
        private readonly SqlConnection connection;
        private readonly SqlTransaction externalTransaction;

        /// <summary>
        /// The copy options are ignored here; the only value defined is Default.
        /// </summary>
        public SqlBulkCopy(SqlConnection connection, SqlBulkCopyOptions copyOptions, SqlTransaction externalTransaction)
        {
            this.connection = connection;
            this.externalTransaction = externalTransaction;
        }

        public string DestinationTableName { get; set; }

        /// <summary>
        /// Rows per batch; 0 sends all rows as one batch. Without an external transaction each
        /// batch is committed on its own.
        /// </summary>
        public int BatchSize { get; set; }

        /// <summary>
        /// Seconds each insert may take; 0 waits without limit.
        /// </summary>
        public int BulkCopyTimeout { get; set; } = 30;

        /// <summary>
        /// Source column name to destination column name; when empty, each DataTable column goes
        /// to the destination column of the same name.
        /// </summary>
        public SqlBulkCopyColumnMappingCollection ColumnMappings { get; } = new SqlBulkCopyColumnMappingCollection();

        public void WriteToServer(DataTable table)
        {
            if (string.IsNullOrEmpty(DestinationTableName))
                throw new InvalidOperationException("The DestinationTableName property must be set before calling this method.");

            List<SqlBulkCopyColumnMapping> mappings = ColumnMappings.Count > 0
                ? ColumnMappings.ToList()
                : table.Columns.Cast<DataColumn>().Select(c => new SqlBulkCopyColumnMapping(c.ColumnName, c.ColumnName)).ToList();
            // The connection must already be open, unlike SqlBulkCopy, which opens a closed
            // connection itself.
            Dictionary<string, bool> destination = ReadDestinationColumns();

            List<DataColumn> sources = new List<DataColumn>();
            List<string> targets = new List<string>();
            foreach (SqlBulkCopyColumnMapping mapping in mappings)
            {
                DataColumn source = table.Columns[mapping.SourceColumn];
                string target = destination.Keys.FirstOrDefault(k => string.Equals(k, mapping.DestinationColumn, StringComparison.OrdinalIgnoreCase));
                if (source == null || target == null)
                    throw new InvalidOperationException("The given ColumnMapping does not match up with any column in the source or destination.");
                // With SqlBulkCopyOptions.Default the database makes identity values itself.
                if (destination[target])
                    continue;
                sources.Add(source);
                targets.Add(target);
            }
            if (sources.Count == 0)
                throw new InvalidOperationException("No column of the source maps to a writable column of " + DestinationTableName + ".");

            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "INSERT INTO " + Quote(DestinationTableName)
                    + " (" + string.Join(", ", targets.Select(Quote)) + ") VALUES ("
                    + string.Join(", ", targets.Select((t, i) => "@p" + i)) + ")";
                command.CommandTimeout = BulkCopyTimeout;
                for (int i = 0; i < sources.Count; i++)
                    command.Parameters.Add(new SqliteParameter("@p" + i, DBNull.Value));

                // A DbContext transaction this thread has open on the same file holds its write lock:
                // write through it.
                var shared = Microsoft.EntityFrameworkCore.SqlServerTransactionRegistry.Find(connection.DataSource);
                SqliteTransaction batchTransaction = null;
                int rowsInBatch = 0;
                try
                {
                    foreach (DataRow row in table.Rows)
                    {
                        if (row.RowState == DataRowState.Deleted)
                            continue;
                        // An open EF transaction on the same file takes precedence over the
                        // external transaction passed in, unlike SqlBulkCopy, which always writes
                        // through the transaction it was given.
                        if (shared != null)
                        {
                            command.Connection = (SqliteConnection)shared.Connection;
                            command.Transaction = (SqliteTransaction)shared;
                        }
                        else if (externalTransaction != null)
                        {
                            command.Transaction = externalTransaction.Inner;
                        }
                        else if (batchTransaction == null)
                        {
                            batchTransaction = ((SqliteConnection)connection).BeginTransaction();
                            command.Transaction = batchTransaction;
                        }
                        for (int i = 0; i < sources.Count; i++)
                            command.Parameters[i].Value = row[sources[i]];
                        command.ExecuteNonQuery();
                        rowsInBatch++;
                        if (batchTransaction != null && BatchSize > 0 && rowsInBatch == BatchSize)
                        {
                            batchTransaction.Commit();
                            batchTransaction.Dispose();
                            batchTransaction = null;
                            rowsInBatch = 0;
                        }
                    }
                    if (batchTransaction != null)
                        batchTransaction.Commit();
                }
                finally
                {
                    if (batchTransaction != null)
                        batchTransaction.Dispose();
                }
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Column names of the destination table, each with whether it is its identity column
        /// (the INTEGER PRIMARY KEY AUTOINCREMENT that UseIdentityColumn makes).
        /// </summary>
        private Dictionary<string, bool> ReadDestinationColumns()
        {
            string createSql;
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @name COLLATE NOCASE";
                command.Parameters.AddWithValue("@name", DestinationTableName);
                createSql = command.ExecuteScalar() as string;
            }
            if (createSql == null)
                throw new InvalidOperationException("Cannot access destination table '" + DestinationTableName + "'.");
            bool autoincrement = createSql.IndexOf("AUTOINCREMENT", StringComparison.OrdinalIgnoreCase) >= 0;

            Dictionary<string, bool> columns = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT name, pk FROM pragma_table_info(@name)";
                command.Parameters.AddWithValue("@name", DestinationTableName);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        columns[reader.GetString(0)] = autoincrement && reader.GetInt64(1) > 0;
                }
            }
            return columns;
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
