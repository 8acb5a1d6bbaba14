// stubs/SqlServer stands in for SQL Server on SQLite: this file stands in for the SQL Server EF Core
// provider's UseSqlServer. The connection string is a SQLite one naming a database file.
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Microsoft.EntityFrameworkCore
{
    public static class SqlServerDbContextOptionsExtensions
    {
        private static readonly SqlServerCommandInterceptor CommandInterceptor = new SqlServerCommandInterceptor();
        private static readonly SqlServerTableCreator TableCreator = new SqlServerTableCreator();
        private static readonly SqlServerTransactionRegistry TransactionRegistry = new SqlServerTransactionRegistry();

        /// <summary>
        /// Uses SQLite for the given database file, runs the callers' T-SQL through
        /// SqlServerCommandInterceptor, and creates the context's tables in a file that has none of them.
        /// </summary>
        public static DbContextOptionsBuilder UseSqlServer(this DbContextOptionsBuilder optionsBuilder, string connectionString)
        {
            return optionsBuilder
                .UseSqlite(SqlServerConnectionString.Resolve(connectionString))
                .AddInterceptors(new IInterceptor[] { CommandInterceptor, TableCreator, TransactionRegistry });
        }
    }
}
