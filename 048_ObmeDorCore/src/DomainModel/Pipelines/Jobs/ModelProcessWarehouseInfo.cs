/*
 * Holds one model process's warehouse space figures and totals them in two ways. ComputeTotalUsed
 * adds the used amounts of pipelines, custom tables, shared rest tables, system and snapshots.
 * ComputeTotalAllocated adds the reserved amounts of those same parts plus UnusedSpace.
 * StagingTablesSize, MaterializedWarehouseSize and StorageLimit enter neither total.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public record ModelProcessWarehouseInfo(
  IReadOnlyDictionary<IPipeline, PipelineSpaceUsed> PipelinesSpaceUsed,
  ObmeDor.Core.Warehouse.WarehouseSpaceUsed StagingTablesSize,
  ObmeDor.Core.Warehouse.WarehouseSpaceUsed MaterializedWarehouseSize,
  GarmeFen.Core.SizeInKilobytes StorageLimit,
  IReadOnlyList<CustomTableSpaceUsed> CustomTablesSpaceUsed,
  ObmeDor.Core.Warehouse.WarehouseSpaceUsed SharedRestTablesSpaceUsed,
  ObmeDor.Core.Warehouse.WarehouseSpaceUsed SystemSpaceUsed,
  ObmeDor.Core.Warehouse.WarehouseSpaceUsed SnapshotsSpaceUsed,
  GarmeFen.Core.SizeInKilobytes UnusedSpace,
  bool CountByAllocatedSpace
)
{
    /// <summary>
    /// Each pipeline contributes its Total.Used, which is already summed across that pipeline's
    /// seven parts.
    /// </summary>
    public static long ComputeTotalUsed(ModelProcessWarehouseInfo info)
    {
        try
        {
            return
                info.PipelinesSpaceUsed.Sum(p => (long)p.Value.Total.Used) +
                info.CustomTablesSpaceUsed.Sum(c => (long)c.SpaceUsed.Used) +
                (long)info.SharedRestTablesSpaceUsed.Used +
                (long)info.SystemSpaceUsed.Used +
                (long)info.SnapshotsSpaceUsed.Used;
        }
        catch (OverflowException)
        {
            // An OverflowException from the long sums yields long.MaxValue instead of propagating
            // to the caller.
            return long.MaxValue;
        }
    }

    /// <summary>
    /// Mirrors ComputeTotalUsed with Reserved amounts in place of Used, and also counts
    /// UnusedSpace.
    /// </summary>
    public static long ComputeTotalAllocated(ModelProcessWarehouseInfo info)
    {
        try
        {
            return
                info.PipelinesSpaceUsed.Sum(p => (long)p.Value.Total.Reserved) +
                info.CustomTablesSpaceUsed.Sum(c => (long)c.SpaceUsed.Reserved) +
                (long)info.SharedRestTablesSpaceUsed.Reserved +
                (long)info.SystemSpaceUsed.Reserved +
                (long)info.SnapshotsSpaceUsed.Reserved +
                (long)info.UnusedSpace;
        }
        catch (OverflowException)
        {
            return long.MaxValue;
        }
    }
}
