/*
 * Converts a history table schema between domain and serialized form by passing every column to
 * the shared column converter: the key columns, the tracked columns and the three revision
 * columns. The schema converter only does the grouping, while data type and collation handling
 * happen inside the column converter.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization;

[SingleInstance(typeof(IHistoryTableSchemaConverter))]
internal class HistoryTableSchemaConverter : IHistoryTableSchemaConverter
{
    private readonly IWarehouseTableColumnConverter warehouseTableColumnConverter;

    public HistoryTableSchemaConverter(IWarehouseTableColumnConverter warehouseTableColumnConverter)
    {
        this.warehouseTableColumnConverter = warehouseTableColumnConverter;
    }

    public SHistoryTableSchema ToSerializationModel(HistoryTableSchema domain)
    {
        // Select keeps column order, so key columns and tracked columns come out in the order they
        // went in, each collection built into a new list.
        return new SHistoryTableSchema
        {
            Keys = domain.Keys.Select(warehouseTableColumnConverter.ToSerializationModel).ToList(),
            TrackedColumns = domain.TrackedColumns.Select(warehouseTableColumnConverter.ToSerializationModel).ToList(),
            Revision = warehouseTableColumnConverter.ToSerializationModel(domain.Revision),
            RevisionStart = warehouseTableColumnConverter.ToSerializationModel(domain.RevisionStart),
            RevisionEnd = warehouseTableColumnConverter.ToSerializationModel(domain.RevisionEnd),
        };
    }

    public HistoryTableSchema ToDomainModel(SHistoryTableSchema serialization)
    {
        // Arguments are passed by position in the order keys, tracked columns, revision, revision
        // start, revision end, which is the same order ToSerializationModel writes them.
        return new HistoryTableSchema(
            serialization.Keys.Select(warehouseTableColumnConverter.ToDomainModel).ToArray(),
            serialization.TrackedColumns.Select(warehouseTableColumnConverter.ToDomainModel).ToArray(),
            warehouseTableColumnConverter.ToDomainModel(serialization.Revision),
            warehouseTableColumnConverter.ToDomainModel(serialization.RevisionStart),
            warehouseTableColumnConverter.ToDomainModel(serialization.RevisionEnd)
        );
    }
}
