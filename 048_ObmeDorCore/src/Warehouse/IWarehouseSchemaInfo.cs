using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Warehouse
{
    /// <summary>
    /// The warehouse's schemas and how a logical table id maps to its physical schema and name.
    /// </summary>
    public interface IWarehouseSchemaInfo : INamedTableIdResolver
    {
        NamedTableId Resolve(ITableId tableId);
        string HistorySchema { get; }
        string StagingSchema { get; }
        string WarehouseSchema { get; }
        string SupportingSchema { get; }
        string PelvazoSchema { get; }
        string SnapshotsSchema { get; }
        string PreviewSchema { get; }
    }
}
