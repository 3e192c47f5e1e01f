/*
 * Provides the value types that the converters produce. A dimension pairs its name with a typed
 * code, and a table link pairs a typed foreign-key table name with its link expression. Properties
 * are get-only, and the constructors store their arguments unchecked.
 */
using Pelvazo.Primitives;

namespace ObmeDor.DataSource.SageX3.Smart
{
    public class SageX3Dimension
    {
        public SageX3Dimension(string name, SageX3DimensionCode code)
        {
            Name = name;
            Code = code;
        }

        public string Name { get; }

        public SageX3DimensionCode Code { get; }
    }

    /// <summary>
    /// Wraps a dimension code string in the CaseInsensitiveTypedString base.
    /// </summary>
    public class SageX3DimensionCode : CaseInsensitiveTypedString
    {
        public SageX3DimensionCode(string value) : base(value)
        {
        }
    }

    public class TableLink
    {
        public TableLink(TableName foreignKeyTable, string linkExpression)
        {
            ForeignKeyTable = foreignKeyTable;
            LinkExpression = linkExpression;
        }

        public TableName ForeignKeyTable { get; }

        public string LinkExpression { get; }
    }

    /// <summary>
    /// Wraps a table name string in the CaseInsensitiveTypedString base.
    /// </summary>
    public class TableName : CaseInsensitiveTypedString
    {
        public TableName(string value) : base(value)
        {
        }
    }
}
