// Stand-in for the SqlSugar ORM's column attribute (namespace SqlSugar), which the project's
// entities Orders, Moneys and OrderAddress (Selmevan.Amazon.Entity) carry. Only the members they set.
using System;

namespace SqlSugar
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SugarColumnAttribute : Attribute
    {
        /// <summary>
        /// The property is the table's primary key.
        /// </summary>
        public bool IsPrimaryKey { get; set; }

        /// <summary>
        /// The database assigns the value on insert.
        /// </summary>
        public bool IsIdentity { get; set; }
    }
}
