/*
 * Builds preview state managers for warehouse tables and views. It binds the injected schema
 * builder and setting-summary collaborators to a command executor that is passed in on each call.
 * Each call creates a new published-tables or published-views repository and a new setting-summary
 * comparer around that executor, so the factory caches nothing tied to an executor.
 */
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad;

internal class WarehousePreviewStateManagerFactory : IWarehousePreviewStateManagerFactory
{
    private IWarehouseSchemaBuilder _schemaBuilder;
    private IPipelineSettingSummaryProvider _pipelineSettingSummaryProvider;
    private IPreviewTablesRepositoryFactory _previewTablesRepositoryFactory;

    public WarehousePreviewStateManagerFactory(IWarehouseSchemaBuilder schemaBuilder, IPipelineSettingSummaryProvider pipelineSettingSummaryProvider, IPreviewTablesRepositoryFactory previewTablesRepositoryFactory)
    {
        _schemaBuilder = schemaBuilder;
        _pipelineSettingSummaryProvider = pipelineSettingSummaryProvider;
        _previewTablesRepositoryFactory = previewTablesRepositoryFactory;
    }

    public IWarehouseTablePreviewStateManager CreateWarehouseTablePreviewStateManager(IWarehouseCommandExecutor executor)
    {
        // Only the manager and the repository receive the executor; the comparer is built from the
        // injected preview-tables factory and the summary provider.
        return new WarehouseTablePreviewStateManager(executor, _schemaBuilder, new PipelinePublishedWarehouseTablesRepository(executor), new PipelineSettingSummaryComparer(_previewTablesRepositoryFactory, _pipelineSettingSummaryProvider));
    }

    public IWarehouseViewPreviewStateManager CreateWarehouseViewPreviewStateManager(IWarehouseCommandExecutor executor)
    {
        return new WarehouseViewPreviewStateManager(executor, _schemaBuilder, new PipelinePublishedViewRepository(executor), new PipelineSettingSummaryComparer(_previewTablesRepositoryFactory, _pipelineSettingSummaryProvider));
    }
}
