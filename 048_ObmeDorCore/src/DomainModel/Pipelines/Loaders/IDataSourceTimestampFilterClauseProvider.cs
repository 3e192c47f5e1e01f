/*
 * Builds a loader filter clause from timestamp column settings and an incremental timestamp for
 * source-side filtering.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSourceTimestampFilterClauseProvider
{
    LoaderClause GenerateSourceFilterClause(IncrementalLoadTimestampColumnSettings timestampColumnSettings, IncrementalTimestamp incrementalTimestamp);
}
