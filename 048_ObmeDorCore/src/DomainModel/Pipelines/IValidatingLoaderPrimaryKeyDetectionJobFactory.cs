/*
 * Creates the validating loader primary key detection job from a read-only model, key detection
 * options and a warehouse operation context.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IValidatingLoaderPrimaryKeyDetectionJobFactory
	{
		IValidatingLoaderPrimaryKeyDetectionJob CreateJob(
			IReadOnlyModel model,
			KeyDetectionOptions options,
			IWarehouseOperationContext warehouseOperationContext);
	}
}
