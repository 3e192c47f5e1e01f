/*
 * Converts a warehouse table column from the Relational domain type to SWarehouseTableColumn and
 * back, with inputs and results annotated as non-null.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization
{
    using Pelvazo.Attributes;

    internal interface IWarehouseTableColumnConverter
    {
        [NotNull] SWarehouseTableColumn ToSerializationModel([NotNull] Relational.WarehouseTableColumn domain);

        [NotNull] Relational.WarehouseTableColumn ToDomainModel([NotNull] SWarehouseTableColumn serialization);
    }
}
