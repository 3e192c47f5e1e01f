/*
 * A resolvable pipeline reference with a name, a validity flag and a state.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipelineReference : IDomainObjectReference
	{
		IPipeline Resolve();

		bool IsValid { get; }

		string Name { get; }

		IPipelineReferenceState State { get; }
	}
}
