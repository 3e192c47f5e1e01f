/*
 * Stored form of a relationship provider reference, built around a pipeline reference state.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IRelationshipProviderReferenceState
	{
		IPipelineReferenceState ReferenceState { get; }

		bool IdEquals(IPipelineReferenceState pipelineReference);
	}
}
