// stubs/SqlServer stands in for SQL Server on SQLite: this file stands in for
// Microsoft.Data.SqlClient.SqlBulkCopyColumnMapping and its collection (mappings by column name).
using System.Collections.ObjectModel;

namespace Microsoft.Data.SqlClient
{
    public class SqlBulkCopyColumnMapping
    {
        public SqlBulkCopyColumnMapping(string sourceColumn, string destinationColumn)
        {
            SourceColumn = sourceColumn;
            DestinationColumn = destinationColumn;
        }

        public string SourceColumn { get; set; }

        public string DestinationColumn { get; set; }
    }

    public class SqlBulkCopyColumnMappingCollection : Collection<SqlBulkCopyColumnMapping>
    {
        public SqlBulkCopyColumnMapping Add(string sourceColumn, string destinationColumn)
        {
            SqlBulkCopyColumnMapping mapping = new SqlBulkCopyColumnMapping(sourceColumn, destinationColumn);
            Add(mapping);
            return mapping;
        }
    }
}
