/*
 * Materializes the partitions of a source-backed pipeline in one call, given a partition
 * configuration and a list of partition load info. Its parameters match the plain Materialize of
 * the active-partitions materializer, with no process options.
 */
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IAllPartitionsFromSourceMaterializer
{
    void MaterializeWithPartitions(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        PartitionConfiguration partitionConfig,
        List<PartitionLoadInfo> partitionInfos,
        IParameterResolver parameterResolver,
        IWarehouseCommandExecutor commandExecutor,
        IPipelineRetrySettings pipelineRetrySettings,
        ILogger logger,
        CancellationToken cancellationToken);
}
