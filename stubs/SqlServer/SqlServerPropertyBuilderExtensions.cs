// stubs/SqlServer stands in for SQL Server on SQLite: this file stands in for the SQL Server EF Core
// provider's UseIdentityColumn. An identity column becomes a SQLite INTEGER PRIMARY KEY AUTOINCREMENT.
using System;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Microsoft.EntityFrameworkCore
{
    public static class SqlServerPropertyBuilderExtensions
    {
        /// <summary>
        /// Makes the key column a SQLite auto-increment column: column type INTEGER (overriding an
        /// earlier HasColumnType such as "bigint", which SQLite refuses for AUTOINCREMENT) and values
        /// generated on add. SQLite counts from 1 by 1 only, so other seeds or increments are refused.
        /// </summary>
        public static PropertyBuilder UseIdentityColumn(this PropertyBuilder propertyBuilder, long seed = 1, int increment = 1)
        {
            if (seed != 1 || increment != 1)
                throw new NotSupportedException("SQLite identity columns start at 1 and step by 1.");
            return propertyBuilder.HasColumnType("INTEGER").ValueGeneratedOnAdd();
        }

        public static PropertyBuilder<TProperty> UseIdentityColumn<TProperty>(this PropertyBuilder<TProperty> propertyBuilder, long seed = 1, int increment = 1)
        {
            return (PropertyBuilder<TProperty>)UseIdentityColumn((PropertyBuilder)propertyBuilder, seed, increment);
        }
    }
}
