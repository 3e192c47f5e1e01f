// Part of the DatabaseSchemaReader stand-in (not served): a column with its database type name (e.g. "nvarchar").
namespace DatabaseSchemaReader.DataSchema
{
    public class DatabaseColumn
    {
        public string Name { get; set; }

        public string DbDataType { get; set; }

        public bool Nullable { get; set; }
    }
}
