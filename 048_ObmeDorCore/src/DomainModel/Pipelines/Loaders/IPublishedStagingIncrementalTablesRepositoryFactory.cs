/*
 * Creates a non-null incremental tables repository from the given, non-null warehouse command
 * executor.
 */
using JetBrains.Annotations;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface IPublishedStagingIncrementalTablesRepositoryFactory
    {
        [NotNull]
        IPublishedStagingIncrementalTablesRepository Create([NotNull] IWarehouseCommandExecutor executor);
    }
}
