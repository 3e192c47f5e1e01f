/*
 * Reads source data for a source-backed pipeline as a stream data table in three ways: everything,
 * an incremental slice, or one PartitionDefinition. Each read takes the materialization
 * definition, a parameter resolver, a warehouse timestamp, a logger and a cancellation token.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using System.Threading;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataSourceDataProvider
{
    IStreamDataTable ReadAllData(IPipeline<IFromDataSourceLoader> pipeline, ISourceTableMaterializationDefinition materializationDefinition,
        IParameterResolver parameterResolver, WarehouseTimeStamp processTimestamp, ILogger logger, CancellationToken cancellationToken);

    /// <summary>
    /// Its slice arguments, timestamp column settings, IncrementalTimestamp and ActiveRange, match
    /// those of MaterializeWithIncremental in the data source materializer.
    /// </summary>
    IStreamDataTable ReadDataIncremental(IPipeline<IFromDataSourceLoader> pipeline, ISourceTableMaterializationDefinition materializationDefinition,
        IncrementalLoadTimestampColumnSettings timestampColumnSettings, IncrementalTimestamp incrementalTimestamp, ActiveRange activeRange,
        IParameterResolver parameterResolver, WarehouseTimeStamp processTimestamp, ILogger logger, CancellationToken cancellationToken);

    IStreamDataTable ReadDataForPartition(IPipeline<IFromDataSourceLoader> pipeline, ISourceTableMaterializationDefinition materializationDefinition,
        PartitionDefinition partition, IParameterResolver parameterResolver, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken);
}
