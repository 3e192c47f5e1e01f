/*
 * A job that pairs a warehouse-usage validation job with the profile pipeline loaders job. Both
 * are exposed so callers can inspect each part's outcome separately.
 */
using Pelvazo.Primitives;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IValidatingProfilePipelineLoadersJob : IJob
	{
		IValidationJob<IWarehouseUsageRuleSet> ValidationJob { get; }
		IProfilePipelineLoadersJob ProfilePipelineLoadersJob { get; }
	}
}
