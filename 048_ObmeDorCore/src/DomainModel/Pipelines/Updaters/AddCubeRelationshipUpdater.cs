/*
 * Creates a cube relationship for the given id through the injected factory and hands it to the
 * pipeline, with no other work done here.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

internal class AddCubeRelationshipUpdater : IAddCubeRelationshipUpdater
{
    private readonly IRelationshipFactory relationshipFactory;

    public AddCubeRelationshipUpdater(IRelationshipFactory relationshipFactory)
        => this.relationshipFactory = relationshipFactory;
    
    public void AddRelationship(IPipeline pipeline, RelationshipId relationshipId)
    {
        var relationship = relationshipFactory.CreateCubeRelationship(relationshipId);
        pipeline.AddCubeRelationship(relationship);
    }
}
