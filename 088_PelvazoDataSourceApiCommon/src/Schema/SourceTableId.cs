using System;
using System.Diagnostics;

namespace Pelvazo.DataSource.Api.Common.Schema
{
    /// <summary>
    /// A physical table in the source system, which may back one virtual table or several. Two ids
    /// are equal when schema and table match exactly (ordinal); the schema may be empty but not
    /// null.
    /// </summary>
    [DebuggerDisplay("{Schema}.{Table}")]
    public sealed class SourceTableId : IEquatable<SourceTableId>
    {
        public SourceTableId(string schema, string table)
        {
            Schema = schema ?? throw new ArgumentNullException(nameof(schema));
            Table = table ?? throw new ArgumentNullException(nameof(table));
        }

        public string Schema { get; }

        public string Table { get; }

        /// <summary>
        /// The string form that Parse reads back.
        /// </summary>
        public string EncodedId => TableIdEncoding.Encode(Schema, Table);

        public static SourceTableId Parse(string encodedId)
        {
            var (schema, table) = TableIdEncoding.Decode(encodedId);
            return new SourceTableId(schema, table);
        }

        /// <summary>
        /// The virtual table of the same schema and name.
        /// </summary>
        public VirtualTableId ToVirtual() => new VirtualTableId(Schema, Table);

        public bool Equals(SourceTableId other) =>
            other is not null && string.Equals(Schema, other.Schema, StringComparison.Ordinal) && string.Equals(Table, other.Table, StringComparison.Ordinal);

        public override bool Equals(object obj) => Equals(obj as SourceTableId);

        public override int GetHashCode() => unchecked(Schema.GetHashCode() * 397 ^ Table.GetHashCode());

        public static bool operator ==(SourceTableId left, SourceTableId right) => left?.Equals(right) ?? right is null;

        public static bool operator !=(SourceTableId left, SourceTableId right) => !(left == right);

        public override string ToString() => EncodedId;
    }
}
