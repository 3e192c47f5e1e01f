/*
 * Creates a non-null published staging tables repository from the given, non-null warehouse
 * command executor.
 */
using JetBrains.Annotations;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface IPublishedStagingTablesRepositoryFactory
    {
        [NotNull]
        IPublishedStagingTablesRepository Create([NotNull] IWarehouseCommandExecutor commandExecutor);
    }
}
