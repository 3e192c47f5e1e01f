/*
 * Combines a warehouse-usage validation job and a loader primary-key detection job into one
 * aggregate job. Children yields the validation job before the key detection job, and the error
 * behaviour is set to Fail.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	internal class ValidatingLoaderPrimaryKeyDetectionJob : AggregateJob, IValidatingLoaderPrimaryKeyDetectionJob
	{
		public ValidatingLoaderPrimaryKeyDetectionJob(IValidationJob<IWarehouseUsageRuleSet> validationJob, ILoaderPrimaryKeyDetectionJob loaderPrimaryKeyDetectionJob)
		{
			ValidationJob = validationJob;
			PrimaryKeyDetectionJob = loaderPrimaryKeyDetectionJob;
		}

		protected override IEnumerable<IJob> Children
		{
			// Validation is yielded first, so key detection comes after it in the child order.
			get { yield return ValidationJob; yield return PrimaryKeyDetectionJob; }
		}

		public IValidationJob<IWarehouseUsageRuleSet> ValidationJob { get; }
		public ILoaderPrimaryKeyDetectionJob PrimaryKeyDetectionJob { get; }
		public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
	}
}
