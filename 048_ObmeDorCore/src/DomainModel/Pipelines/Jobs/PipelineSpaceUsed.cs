/*
 * Splits one pipeline's warehouse space into seven parts, and Total combines those parts into a
 * single figure.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public record PipelineSpaceUsed(
  ObmeDor.Core.Warehouse.WarehouseSpaceUsed Staging,
  ObmeDor.Core.Warehouse.WarehouseSpaceUsed Warehouse,
  ObmeDor.Core.Warehouse.WarehouseSpaceUsed History,
  ObmeDor.Core.Warehouse.WarehouseSpaceUsed Rest,
  ObmeDor.Core.Warehouse.WarehouseSpaceUsed Forecasts,
  ObmeDor.Core.Warehouse.WarehouseSpaceUsed Preview,
  ObmeDor.Core.Warehouse.WarehouseSpaceUsed Processing
)
{
    /// <summary>
    /// Recomputed on each access, with reserved, used, data and indexes each summed over the seven
    /// parts; for example, Reserved values 10, 0, 5, 0, 0, 0, 0 give a total reserved of 15.
    /// </summary>
    public ObmeDor.Core.Warehouse.WarehouseSpaceUsed Total =>
        new(new(AllParts.Sum(s => s.Reserved.Value)),
            new(AllParts.Sum(s => s.Used.Value)),
            new(AllParts.Sum(s => s.Data.Value)),
            new(AllParts.Sum(s => s.Indexes.Value)));

    private IEnumerable<ObmeDor.Core.Warehouse.WarehouseSpaceUsed> AllParts => [Staging, Warehouse, History, Rest, Forecasts, Preview, Processing];
}
