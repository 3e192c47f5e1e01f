/*
 * Registered as a single shared instance, and each Create call builds a new
 * PreviewTablesRepository over the executor it is given.
 */
using Autofac.AttributeExtensions;

using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad;

[SingleInstance(As = new [] { typeof(IPreviewTablesRepositoryFactory) })]
public class PreviewTablesRepositoryFactory : IPreviewTablesRepositoryFactory
{
    public IPreviewTablesRepository Create(IWarehouseCommandExecutor executor) => new PreviewTablesRepository(executor);
}
