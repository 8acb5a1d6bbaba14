// stubs/SqlServer stands in for SQL Server on SQLite: this file stands in for
// Microsoft.Data.SqlClient.SqlParameter. Being a SqliteParameter, EF Sqlite's ExecuteSqlRaw takes it.
using Microsoft.Data.Sqlite;

namespace Microsoft.Data.SqlClient
{
    public class SqlParameter : SqliteParameter
    {
        public SqlParameter(string parameterName, object value)
            : base(parameterName, value)
        {
        }
    }
}
