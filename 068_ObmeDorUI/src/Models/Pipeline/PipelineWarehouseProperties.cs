using Pelvazo.Collections;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.UI.Models.Pipeline;

/// <summary>
/// A pipeline's row counts (staging tables combined, warehouse table) and the warehouse table's last process time,
/// as PipelineWarehousePropertiesPopulator reads them from the warehouse (null/None where it could not read them).
/// Written from its callers; Empty is the null object (NullPipelineWarehouseProperties) used without a warehouse.
/// </summary>
public class PipelineWarehouseProperties
{
    public static readonly PipelineWarehouseProperties Empty = new NullPipelineWarehouseProperties();

    public PipelineWarehouseProperties(long? stagingTableRowCount, long? warehouseTableRowCount, Maybe<WarehouseTimeStamp> lastProcessTime)
    {
        StagingTableRowCount = stagingTableRowCount;
        WarehouseTableRowCount = warehouseTableRowCount;
        LastProcessTime = lastProcessTime;
    }

    public long? StagingTableRowCount { get; }
    public long? WarehouseTableRowCount { get; }
    public Maybe<WarehouseTimeStamp> LastProcessTime { get; }
}
