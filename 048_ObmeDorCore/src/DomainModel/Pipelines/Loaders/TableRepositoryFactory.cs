/*
 * Builds the TableRepository for a pipeline, pairing published and preview staging-table
 * repositories with the data supplier identity that fits the loader type. Each public overload
 * only chooses the DataSupplierId and then defers to InnerCreate.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Registered as a single shared instance. It keeps no per-call state beyond the injected
/// published-tables factory.
/// </summary>
[SingleInstance]
public class TableRepositoryFactory
{
    private readonly IPublishedStagingTablesRepositoryFactory _publishedStagingTablesRepositoryFactory;

    public TableRepositoryFactory(IPublishedStagingTablesRepositoryFactory publishedStagingTablesRepositoryFactory)
    {
        this._publishedStagingTablesRepositoryFactory = publishedStagingTablesRepositoryFactory;
    }


    public ITableRepository Create(IPipeline<IFromDataSourceTableLoader> pipeline, IDataSupplier dataSupplier, IWarehouseCommandExecutor commandExecutor) =>
        InnerCreate(pipeline, DataSupplierId.FromDataSupplier(dataSupplier), commandExecutor);

    public ITableRepository Create(IPipeline<IFromDataSourceQueryLoader> pipeline, IWarehouseCommandExecutor commandExecutor) =>
        InnerCreate(pipeline, DataSupplierId.FromDataSourceQueryLoader(pipeline.Loader), commandExecutor);

    /// <summary>
    /// Date-settings and data-entry pipelines get NullDataSupplier rather than an identity derived
    /// from a supplier or a loader.
    /// </summary>
    public ITableRepository Create(IPipeline<IFromDateSettingsLoader> pipeline, IWarehouseCommandExecutor commandExecutor) =>
        InnerCreate(pipeline, DataSupplierId.NullDataSupplier, commandExecutor);

    public ITableRepository Create(IPipeline<IFromDataEntryLoader> pipeline, IWarehouseCommandExecutor commandExecutor) =>
        InnerCreate(pipeline, DataSupplierId.NullDataSupplier, commandExecutor);


    /// <summary>
    /// Calls the published-tables factory twice with the same executor, once for the published
    /// wrapper and once for the preview wrapper, and binds both wrappers to the same pipeline.
    /// </summary>
    private TableRepository InnerCreate(IPipeline pipeline, DataSupplierId dataSupplier, IWarehouseCommandExecutor commandExecutor) => 
        new TableRepository(new PipelinePublishedStagingTableRepository(pipeline, _publishedStagingTablesRepositoryFactory.Create(commandExecutor)),
            new PipelinePublishedPreviewStagingTableRepository(pipeline, _publishedStagingTablesRepositoryFactory.Create(commandExecutor)), dataSupplier);
}
