/*
 * A job that exposes both a warehouse usage validation job and a loader primary key detection job.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IValidatingLoaderPrimaryKeyDetectionJob : IJob
	{
		IValidationJob<IWarehouseUsageRuleSet> ValidationJob { get; }

		ILoaderPrimaryKeyDetectionJob PrimaryKeyDetectionJob { get; }
	}
}
