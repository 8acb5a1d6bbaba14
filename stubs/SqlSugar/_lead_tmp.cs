namespace SqlSugar { public class SugarColumnAttribute : System.Attribute { public bool IsPrimaryKey { get; set; } public bool IsIdentity { get; set; } } }
