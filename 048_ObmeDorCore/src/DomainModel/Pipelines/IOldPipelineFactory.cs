/*
 * Creates pipelines whose loader reads a table from a configured data source, picked by a virtual
 * table id, and configures such pipelines afterwards. All four calls are asynchronous and take a
 * cancellation token. The three creation overloads differ in the model type and in the extra
 * inputs they accept.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Source;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IOldPipelineFactory
{
    /// <summary>
    /// Simplest overload: a read-only model, the data source and the virtual table id.
    /// </summary>
    Task<IPipeline<IFromDataSourceTableLoader>> CreateSourcePipeline(
        IReadOnlyModel model, IConfiguredDataSource dataSource, VirtualTableId virtualTableId, CancellationToken cancellationToken);

    /// <summary>
    /// Also takes a selection of additional tables and an updater for the pipeline name and
    /// descriptions.
    /// </summary>
    Task<IPipeline<IFromDataSourceTableLoader>> CreateSourcePipeline(
        IReadOnlyModel model, IConfiguredDataSource dataSource, VirtualTableId virtualTableId, AdditionalTablesSelection additionalTablesSelection, PipelineNameAndDescriptionsUpdater nameAndDescriptionsUpdater, CancellationToken cancellationToken);
    
    /// <summary>
    /// Takes a mutable IModel instead of IReadOnlyModel, plus an explicit pipeline name.
    /// </summary>
    Task<IPipeline<IFromDataSourceTableLoader>> CreateSourcePipeline(
        IModel model, IConfiguredDataSource dataSource, VirtualTableId virtualTableId, PipelineName pipelineName, CancellationToken cancellationToken);

    /// <summary>
    /// Works on an already created pipeline; the two flags choose independently whether source
    /// lookups and source relationships are imported.
    /// </summary>
    Task ConfigurePipeline(
        IPipeline<IFromDataSourceTableLoader> pipeline,
        bool importSourceLookups,
        bool importSourceRelationships,
        CancellationToken cancellationToken);
}
