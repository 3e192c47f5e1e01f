/*
 * A single shared factory that keeps the two converters it was constructed with. Each
 * CreateRepository call passes these converters, together with the caller's executor, into a new
 * SourceLoadRepository. As a result, all repositories share the same converters, but each one is
 * bound to its own executor.
 */
using Autofac.AttributeExtensions;

using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad;

[SingleInstance(As = new[] { typeof(ISourceLoadRepositoryFactory) })]
public class SourceLoadRepositoryFactory : ISourceLoadRepositoryFactory
{
    private IFullLoadReasonConverter fullLoadReasonConverter;
    private IWarehouseTimeStampConverter warehouseTimeStampConverter;

    public SourceLoadRepositoryFactory(IFullLoadReasonConverter fullLoadReasonConverter, IWarehouseTimeStampConverter warehouseTimeStampConverter)
    {
        this.fullLoadReasonConverter = fullLoadReasonConverter;
        this.warehouseTimeStampConverter = warehouseTimeStampConverter;
    }

    public ISourceLoadRepository CreateRepository(IWarehouseCommandExecutor commandExecutor)
    {
        // A new repository is built on every call, and no repository is cached.
        return new SourceLoadRepository(commandExecutor, fullLoadReasonConverter, warehouseTimeStampConverter);
    }
}
