/*
 * Builds validating key-detection jobs. Each call creates a new primary-key detection job from the
 * given model, options and warehouse context, and pairs it with the validation job injected at
 * construction.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	internal class ValidatingLoaderPrimaryKeyDetectionJobFactory : IValidatingLoaderPrimaryKeyDetectionJobFactory
	{
		private readonly IValidationJob<IWarehouseUsageRuleSet> _basicWarehouseConstraintValidationJob;
		private readonly ILoaderPrimaryKeyDetectionJobFactory _primaryKeyDetectionJobFactory;

		public ValidatingLoaderPrimaryKeyDetectionJobFactory(
			IValidationJob<IWarehouseUsageRuleSet> validationJob,
			ILoaderPrimaryKeyDetectionJobFactory loaderPrimaryKeyDetectionJobFactory)
		{
			_basicWarehouseConstraintValidationJob = validationJob;
			_primaryKeyDetectionJobFactory = loaderPrimaryKeyDetectionJobFactory;
		}

		public IValidatingLoaderPrimaryKeyDetectionJob CreateJob(
			IReadOnlyModel model,
			KeyDetectionOptions options,
			IWarehouseOperationContext warehouseOperationContext)
		{
			var primaryKeyDetectionJob = _primaryKeyDetectionJobFactory.CreateJob(model, options, warehouseOperationContext);
			// The same validation job instance is reused in every job this factory creates; only
			// the detection job is new per call.
			return new ValidatingLoaderPrimaryKeyDetectionJob(_basicWarehouseConstraintValidationJob, primaryKeyDetectionJob);
		}
	}
}
