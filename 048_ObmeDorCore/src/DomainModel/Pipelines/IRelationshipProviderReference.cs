/*
 * A reference that resolves to a relationship state provider. It can compare its id with a
 * pipeline reference or with another provider reference.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IRelationshipProviderReference
	{
		IRelationshipStateProvider Resolve();

		DomainObjectId Id { get; }

		string Name { get; }

		bool IdEquals(IPipelineReference pipelineReference);

		bool IdEquals(IRelationshipProviderReference relationshipProviderReference);
	}
}
