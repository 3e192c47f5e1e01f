/*
 * Immutable description of a warehouse table column, with shortcut constructors that fill in
 * defaults for the key flag, nullability, key ordinal and collation.
 */
using System.Diagnostics;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.Relational
{
    [DebuggerDisplay("{Name}")]
    public sealed record WarehouseTableColumn(string Name, SqlDataType DataType,
        bool IsKey, bool IsNullable, int? KeyOrdinal, Collation Collation)
    {
        /// <summary>
        /// Gives a non-key, nullable column with no ordinal, whereas the four-argument form
        /// defaults to non-nullable.
        /// </summary>
        public WarehouseTableColumn(string name,
            SqlDataType dataType, Collation collation) : this(name, dataType, false, true, null, collation) { }

        /// <summary>
        /// The form the repository schemas call: key and nullable flags only, no key ordinal or collation.
        /// </summary>
        public WarehouseTableColumn(string name, SqlDataType dataType, bool isPrimaryKey = false, bool isNullable = false)
            : this(name, dataType, isPrimaryKey, isNullable, null, null) { }

        /// <summary>
        /// For example, a non-nullable key column "Id" with ordinal 0 prints as "Id (TypeName) Key
        /// (Index 0) Not Null".
        /// </summary>
        public override string ToString()
            => $"{Name} ({DataType.GetType().Name})" + (IsKey ? $" Key (Index {KeyOrdinal})" : string.Empty) +
                                                   (!IsNullable ? " Not Null" : string.Empty);
    }
}
