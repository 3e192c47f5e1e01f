/*
 * Registers, as one shared instance behind the factory interface, a factory that wraps whichever
 * executor the caller passes in a new incremental tables repository.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines;

[SingleInstance(As = new Type[] { typeof(IPublishedWarehouseIncrementalTablesRepositoryFactory) })]
internal class PublishedWarehouseIncrementalTablesRepositoryFactory : IPublishedWarehouseIncrementalTablesRepositoryFactory
{
	public IPublishedWarehouseIncrementalTablesRepository Create(IWarehouseCommandExecutor executor) => new PublishedWarehouseIncrementalTablesRepository(executor);
}
