using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Data.SqlClient;

namespace Selmevan.Amazon.Services.Processer.Common
{
    /// <summary>
    /// 批量写入: SqlBulkCopy of entity lists into the table of the same shape.
    /// </summary>
    public static class SqlConnectionExtension
    {
        /// <summary>
        /// Writes the list into the table in one transaction; columns are mapped by name. A failure
        /// rolls the whole copy back and is thrown again.
        /// </summary>
        public static bool BulkCopy<T>(this string connectionString, string tableName, List<T> list)
        {
            using (var sqlCon = new SqlConnection(connectionString))
            {
                sqlCon.Open();
                var trans = sqlCon.BeginTransaction();
                try
                {
                    using (SqlBulkCopy bulkCopy = new SqlBulkCopy(sqlCon, SqlBulkCopyOptions.Default, trans))
                    {
                        bulkCopy.BatchSize = 10000;
                        bulkCopy.DestinationTableName = tableName;
                        DataTable dataTable = list.ToSqlBulkCopyDataTable(sqlCon, tableName);
                        foreach (DataColumn dc in dataTable.Columns)
                            bulkCopy.ColumnMappings.Add(dc.ColumnName, dc.ColumnName);
                        bulkCopy.WriteToServer(dataTable);
                        trans.Commit();
                    }
                }
                catch (Exception)
                {
                    trans.Rollback();
                    throw;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a DataTable with the table's columns that the entity has a property for (matched
        /// by name, ignoring case), one row per item; null values become DBNull.
        /// </summary>
        public static DataTable ToSqlBulkCopyDataTable<T>(this List<T> list, SqlConnection connection, string tableName)
        {
            var properties = typeof(T).GetProperties().ToDictionary(p => p.Name, StringComparer.OrdinalIgnoreCase);
            var dataTable = new DataTable(tableName);
            var columns = new List<System.Reflection.PropertyInfo>();
            using (var command = connection.CreateCommand())
            {
                command.CommandText = $"SELECT * FROM [{tableName}] WHERE 1 = 0";
                using (var reader = command.ExecuteReader())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        if (properties.TryGetValue(reader.GetName(i), out var property))
                        {
                            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                            dataTable.Columns.Add(reader.GetName(i), type.IsEnum ? typeof(int) : type);
                            columns.Add(property);
                        }
                    }
                }
            }
            foreach (var item in list)
            {
                var row = dataTable.NewRow();
                for (int i = 0; i < columns.Count; i++)
                    row[i] = columns[i].GetValue(item) ?? DBNull.Value;
                dataTable.Rows.Add(row);
            }
            return dataTable;
        }
    }
}
