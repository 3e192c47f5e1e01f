/*
 * A yes/no check on whether a pipeline will enforce uniqueness.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipelineEnforcesUniquenessJudge
	{
		bool WillEnforceUniqueness(IPipeline pipeline);
	}
}
