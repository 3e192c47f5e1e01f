/*
 * Creates a timestamp repository for each command executor it receives. Autofac registers the
 * factory once, as a single instance. Each repository gets its own FullLoadReasonConverter, and
 * that converter shares the factory's logger with the repository.
 */
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.Warehouse;
using ILogger = Serilog.ILogger;

namespace ObmeDor.Core.IncrementalLoad
{
	[SingleInstance(As = new[]{typeof(IWarehouseIncrementalLoadTimestampRepositoryFactory)})]
	public class WarehouseIncrementalLoadTimestampRepositoryFactory :
		IWarehouseIncrementalLoadTimestampRepositoryFactory
	{
		private ILogger _logger;

		public WarehouseIncrementalLoadTimestampRepositoryFactory(
			ILogger logger)
		{
			_logger = logger;
		}

		public IWarehouseIncrementalLoadTimestampRepository CreateRepository(
			IWarehouseCommandExecutor executor)
		{
			return Create(executor);
		}

		private WarehouseIncrementalLoadTimestampRepository Create(
			IWarehouseCommandExecutor executor)
		{
			// Both the new converter and the repository receive the same logger instance.
			return new WarehouseIncrementalLoadTimestampRepository(
				executor, 
				new FullLoadReasonConverter(_logger),
				_logger);
		}
	}
}
