using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Runs an incremental load from the source.
/// </summary>
public interface IIncrementalFromSourceMaterializer
{
    /// <summary>
    /// The standard method called when materializing source data to the warehouse, where
    /// there is an incremental timestamp and we need to do some special filtering logic based on whether or not we are
    /// incremental.
    /// </summary>
    long MaterializeIncrementalLoad(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        IncrementalLoadTimestampColumnSettings timestampColumnSettings,
        IncrementalTimestamp incrementalTimestamp,
        ActiveRange activeRange,
        IParameterResolver parameterResolver,
        MaterializeInfo materializeInfo,
        IWarehouseCommandExecutor executor,
        ModelProcessOptions modelProcessOptions,
        IPipelineRetrySettings pipelineRetrySettings,
        ILogger logger,
        CancellationToken cancellationToken);
}
