// stubs/SqlServer stands in for SQL Server on SQLite: this file stands in for
// Microsoft.Data.SqlClient.SqlBulkCopyOptions.
namespace Microsoft.Data.SqlClient
{
    public enum SqlBulkCopyOptions
    {
        /// <summary>
        /// Identity columns of the destination get new values; the source's values for them are ignored.
        /// </summary>
        Default = 0
    }
}
