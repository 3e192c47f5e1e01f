/*
 * Materializes a full load of source data into the warehouse for a data source loader pipeline.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// MaterializeFullLoad takes a parameter resolver, a warehouse command executor and the pipeline's
/// retry settings, together with the materialization definition and info. It returns a long.
/// </summary>
public interface IFullLoadFromSourceMaterializer
{
    /// <summary>
    /// The standard method called when materializing source data to the warehouse.
    /// </summary>
    long MaterializeFullLoad(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        IParameterResolver parameterResolver,
        MaterializeInfo materializeInfo,
        IWarehouseCommandExecutor executor,
        IPipelineRetrySettings pipelineRetrySettings,
        ILogger logger,
        CancellationToken cancellationToken);
}
