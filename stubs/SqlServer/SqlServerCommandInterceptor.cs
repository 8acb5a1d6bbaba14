// stubs/SqlServer stands in for SQL Server on SQLite: this file rewrites the T-SQL that the callers
// pass to EF (ExecuteSqlRaw) where SQLite's dialect differs, so the given SQL runs as written.
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Microsoft.EntityFrameworkCore
{
    internal class SqlServerCommandInterceptor : DbCommandInterceptor
    {
        // SQL Server allows "DELETE table WHERE ..." without FROM; SQLite needs "DELETE FROM table".
        private static readonly Regex DeleteWithoutFrom = new Regex(
            @"(^|;)(\s*)delete\s+(?!from\s)", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        public static string Rewrite(string sql)
        {
            if (string.IsNullOrEmpty(sql))
                return sql;
            return DeleteWithoutFrom.Replace(sql, "$1$2DELETE FROM ");
        }

        public override DbCommand CommandInitialized(CommandEndEventData eventData, DbCommand result)
        {
            result.CommandText = Rewrite(result.CommandText);
            return result;
        }
    }
}
