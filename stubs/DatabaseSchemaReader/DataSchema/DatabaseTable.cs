// Part of the DatabaseSchemaReader stand-in (not served): a table (or view) with its schema and columns.
using System.Collections.Generic;

namespace DatabaseSchemaReader.DataSchema
{
    public class DatabaseTable
    {
        public string Name { get; set; }

        public string SchemaOwner { get; set; }

        public List<DatabaseColumn> Columns { get; } = new List<DatabaseColumn>();
    }
}
