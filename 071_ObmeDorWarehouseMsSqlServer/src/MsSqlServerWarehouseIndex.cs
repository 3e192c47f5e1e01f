using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// An index as it stands (or should stand) on a SQL Server warehouse table: its name in the
    /// database, uniqueness, ordered column names and type (written from its callers).
    /// </summary>
    public record MsSqlServerWarehouseIndex(string Name, bool IsUnique, IReadOnlyList<string> Columns, PipelineIndexType IndexType);
}
