/*
 * Asynchronously decides whether a data source load is skipped for a pipeline, returning a skip
 * reason or null.
 */
using System.Threading.Tasks;
using System.Threading;
using ObmeDor.Core.Source;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSourceSkipReasonProvider
{
    Task<DataSourceMigrationSkipReason?> DataSourceMaterializationSkippedReason(
    IPipeline<IFromDataSourceLoader> pipeline,
    IConfiguredDataSource dataSource,
    ILogger logger,
    CancellationToken cancellationToken);
}
