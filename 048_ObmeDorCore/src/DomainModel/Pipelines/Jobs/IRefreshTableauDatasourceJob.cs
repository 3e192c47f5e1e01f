/*
 * A per-data-source refresh job that reports whether the data source was located and parsed, and
 * any exception it failed with.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public interface IRefreshTableauDatasourceJob : IJob
{
    bool CouldNotLocateDatasource { get; }
    bool CouldNotParseDatasource { get; }
    string DatasourceName { get; }
    Maybe<Exception> FailedException { get; }
}
