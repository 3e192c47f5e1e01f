using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;

namespace ObmeDor.Core.Warehouse
{
    /// <summary>
    /// An index to keep on a warehouse table: its name, uniqueness, column names (database names) and kind.
    /// </summary>
    public record WarehouseIndex(string Name, bool IsUnique, IReadOnlyList<string> Columns, PipelineIndexType IndexType);
}
