/*
 * Contract for publishing a REST step's result table through a warehouse command executor, using
 * the given process options, logger and cancellation token.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
	public interface IRestResultTablePublisher
	{
		void Publish(IRestStep step, IWarehouseCommandExecutor commandExecutor, ModelProcessOptions modelProcessOptions, ILogger logger, CancellationToken cancellationToken);
	}
}
