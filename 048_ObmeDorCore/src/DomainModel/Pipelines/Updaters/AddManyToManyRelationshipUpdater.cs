/*
 * Builds a many-to-many relationship from the given id through the injected factory and passes it
 * to the pipeline to add.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public class AddManyToManyRelationshipUpdater : IAddManyToManyRelationshipUpdater
{
    private readonly IRelationshipFactory relationshipFactory;

    public AddManyToManyRelationshipUpdater(IRelationshipFactory relationshipFactory)
    {
        this.relationshipFactory = relationshipFactory;
    }

    /// <summary>
    /// The factory creates the relationship, and the pipeline receives it straight afterwards.
    /// </summary>
    public void AddRelationship(IPipeline pipeline, RelationshipId relationshipId)
    {
        var relationship = relationshipFactory.CreateManyToManyRelationship(relationshipId);
        pipeline.AddManyToManyRelationship(relationship);
    }
}
