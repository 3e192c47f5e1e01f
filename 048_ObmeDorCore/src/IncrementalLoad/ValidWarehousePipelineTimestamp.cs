using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad;

/// <summary>
/// Warehouse timestamps for a table
/// </summary>
public record ValidWarehousePipelineTimestamp(WarehouseTimeStamp ModifiedTime, WarehouseTimeStamp CreatedTime) : IWarehousePipelineTimestamp;
