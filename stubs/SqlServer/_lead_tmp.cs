using Microsoft.EntityFrameworkCore.Metadata.Builders;
namespace Microsoft.EntityFrameworkCore
{
    public static class LeadTmpExt
    {
        public static DbContextOptionsBuilder UseSqlServer(this DbContextOptionsBuilder b, string c) => b.UseSqlite(c);
        public static PropertyBuilder<T> UseIdentityColumn<T>(this PropertyBuilder<T> b, long seed = 1, int inc = 1) { b.HasColumnType("INTEGER").ValueGeneratedOnAdd(); return b; }
    }
}
namespace Microsoft.Data.SqlClient
{
    public class SqlParameter : Microsoft.Data.Sqlite.SqliteParameter { public SqlParameter(string n, object v) : base(n, v) { } }
    public class SqlConnection : Microsoft.Data.Sqlite.SqliteConnection { public SqlConnection(string c) : base(c) { } public new SqlTransaction BeginTransaction() => new SqlTransaction(); }
    public class SqlTransaction : System.IDisposable { public void Commit() { } public void Rollback() { } public void Dispose() { } }
    public enum SqlBulkCopyOptions { Default }
    public class SqlBulkCopy : System.IDisposable { public SqlBulkCopy(SqlConnection c, SqlBulkCopyOptions o, SqlTransaction t) { } public string DestinationTableName { get; set; } public int BatchSize { get; set; } public int BulkCopyTimeout { get; set; } public System.Collections.Generic.Dictionary<string,string> ColumnMappings {get;} = new(); public void WriteToServer(System.Data.DataTable t) { } public void Dispose() { } }
}
