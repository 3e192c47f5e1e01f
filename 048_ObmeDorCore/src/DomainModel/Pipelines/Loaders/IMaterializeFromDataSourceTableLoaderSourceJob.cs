/*
 * Extends the data-source materialize job contract with a non-null data supplier and a non-null,
 * ordered read-only list of key column ids.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IMaterializeFromDataSourceTableLoaderSourceJob : IMaterializeFromDataSourceLoaderSourceJob
{
    [NotNull]
    IDataSupplier DataSupplier { get; }
    [NotNull]
    IReadOnlyList<ColumnId> Keys { get; }
}
