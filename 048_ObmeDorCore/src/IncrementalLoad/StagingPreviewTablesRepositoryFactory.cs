/*
 * A single shared factory whose Create call asks the injected preview repository factory for a
 * repository bound to the given executor. It then wraps that repository in a
 * StagingPreviewTablesRepository, so staging summaries reach the same PreviewTables store.
 */
using Autofac.AttributeExtensions;

using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad;

[SingleInstance(As = new[] { typeof(IStagingPreviewTablesRepositoryFactory) })]
public class StagingPreviewTablesRepositoryFactory : IStagingPreviewTablesRepositoryFactory
{
    private IPreviewTablesRepositoryFactory previewTablesRepositoryFactory;

    public StagingPreviewTablesRepositoryFactory(IPreviewTablesRepositoryFactory previewTablesRepositoryFactory)
    {
        this.previewTablesRepositoryFactory = previewTablesRepositoryFactory;
    }

    public IStagingPreviewTablesRepository Create(IWarehouseCommandExecutor commandExecutor)
        => new StagingPreviewTablesRepository(previewTablesRepositoryFactory.Create(commandExecutor));
}
