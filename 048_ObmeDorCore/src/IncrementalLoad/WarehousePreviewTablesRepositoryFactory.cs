/*
 * Registered once as a singleton, this factory builds a warehouse preview repository for each
 * executor it is given. Each one wraps a fresh inner repository that the injected factory creates
 * for that same executor.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad
{
	[SingleInstance(As = new[] {typeof(IWarehousePreviewTablesRepositoryFactory)})]
	public class WarehousePreviewTablesRepositoryFactory :
		IWarehousePreviewTablesRepositoryFactory
	{
		private IPreviewTablesRepositoryFactory
			_previewTablesRepositoryFactory;

		public WarehousePreviewTablesRepositoryFactory(IPreviewTablesRepositoryFactory previewTablesRepositoryFactory)
		{
			_previewTablesRepositoryFactory = previewTablesRepositoryFactory;
		}
		
		public IWarehousePreviewTablesRepository Create(IWarehouseCommandExecutor commandExecutor)
			=> new WarehousePreviewTablesRepository(_previewTablesRepositoryFactory.Create(commandExecutor));
	}
}
