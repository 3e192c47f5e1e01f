/*
 * Names a table by schema and table name, with value equality over both strings and a Schema.Table
 * text form used by ToString and the debugger view.
 */
using System.Diagnostics;
using Pelvazo.Primitives;
using Pelvazo.Reflection;

namespace ObmeDor.SqlGraph
{
    [DebuggerDisplay("{Schema}.{Table}")]
    public class NamedTableId : Equatable<NamedTableId>, ITableId
    {
        public NamedTableId(string schema, string table)
        {
            Table = table;
            Schema = schema;
        }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public string Schema { get; }

        public string Table { get; }

        protected override bool EqualsWhenNotNull(NamedTableId other)
        {
            return other.Schema == Schema && other.Table == Table;
        }

        protected override int InnerGetHashCode()
        {
            // XOR of the two string hashes, so swapping the schema and table values gives the same
            // hash.
            return Schema.GetHashCodeSafe() ^ Table.GetHashCodeSafe();
        }

        public override string ToString()
        {
            return Schema + "." + Table;
        }
    }
}
