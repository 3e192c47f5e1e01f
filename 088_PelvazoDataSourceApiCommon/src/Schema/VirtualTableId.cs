using System;
using System.Diagnostics;

namespace Pelvazo.DataSource.Api.Common.Schema
{
    /// <summary>
    /// A table as the data source presents it to the modeller. Two ids are equal when schema and
    /// table match exactly (ordinal); the schema may be empty but not null.
    /// </summary>
    [DebuggerDisplay("{Schema}.{Table}")]
    public sealed class VirtualTableId : IEquatable<VirtualTableId>
    {
        public VirtualTableId(string schema, string table)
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

        public static VirtualTableId Parse(string encodedId)
        {
            var (schema, table) = TableIdEncoding.Decode(encodedId);
            return new VirtualTableId(schema, table);
        }

        /// <summary>
        /// The source table of the same schema and name.
        /// </summary>
        public SourceTableId ToSource() => new SourceTableId(Schema, Table);

        public bool Equals(VirtualTableId other) =>
            other is not null && string.Equals(Schema, other.Schema, StringComparison.Ordinal) && string.Equals(Table, other.Table, StringComparison.Ordinal);

        public override bool Equals(object obj) => Equals(obj as VirtualTableId);

        public override int GetHashCode() => unchecked(Schema.GetHashCode() * 397 ^ Table.GetHashCode());

        public static bool operator ==(VirtualTableId left, VirtualTableId right) => left?.Equals(right) ?? right is null;

        public static bool operator !=(VirtualTableId left, VirtualTableId right) => !(left == right);

        public override string ToString() => EncodedId;
    }
}
