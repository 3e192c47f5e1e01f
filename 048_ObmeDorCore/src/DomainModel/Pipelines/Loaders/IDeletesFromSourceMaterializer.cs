/*
 * Materializes rows deleted at the source for a source-backed pipeline, bounded by the
 * deletesCapturedTo warehouse timestamp, and returns a long. It takes the same inputs as
 * MaterializeDeletes of the data source materializer.
 */
using System.Threading;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDeletesFromSourceMaterializer
{
    long MaterializeSourceDeletes(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        WarehouseTimeStamp deletesCapturedTo,
        MaterializeSourceInfo materializeSourceInfo,
        IWarehouseCommandExecutor executor,
        ModelProcessOptions modelProcessOptions,
        IPipelineRetrySettings pipelineRetrySettings,
        ILogger logger,
        CancellationToken cancellationToken);
}
