/*
 * Serialized warehouse column: name, data type, key flag and ordinal, nullability, and a collation
 * that is null when the column has none.
 */
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables.Serialization
{
    internal class SWarehouseTableColumn
    {
        public string Name { get; set; }
        public SDataType DataType { get; set; }
        public bool IsKey { get; set; }
        public int? KeyOrdinal { get; set; }
        public bool IsNullable { get; set; }
        [CanBeNull]
        public SCollation? Collation { get; set; }
    }
}
