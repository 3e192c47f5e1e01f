/*
 * Imports a relationship state into a pipeline and returns the resulting state.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IRelationshipImporter
	{
		IRelationshipState Import(IPipeline pipeline, IRelationshipState relationshipState);
	}
}
