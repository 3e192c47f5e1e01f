/*
 * A single-instance service that applies relationship edits to a pipeline, mostly by delegating to
 * the pipeline's own add and remove methods. Clauses are added to flexible relationships directly
 * through the pipeline state. Each replace removes by id and then adds the new state.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines;

[SingleInstance(As = [typeof(IPipelineRelationshipMutator)])]
public class PipelineRelationshipMutator : IPipelineRelationshipMutator
{
    public void AddCubeRelationship(IPipeline pipeline, ICubeRelationshipState relationship)
    {
        pipeline.AddCubeRelationship(relationship);
    }

    public void AddFlexibleRelationship(IPipeline pipeline, IFlexibleRelationshipState relationship)
    {
        pipeline.AddFlexibleRelationship(relationship);
    }
    
    public void AddMapping(IPipeline pipeline, RelationshipId id, ICubeRelationshipMapping newMapping)
    {
        // Single throws if no cube relationship, or more than one, has this id.
        pipeline.CubeRelationships
            .Single(r => r.Id == id)
            .AddMapping(newMapping);
    }

    public void AddClause(IPipeline pipeline, RelationshipId id, IRelationshipClauseState relationshipClause)
    {
        var relationship = pipeline.State.FlexibleRelationshipsState.FlexibleRelationshipStates
            .Single(r => r.Id == id);
        // Assigns a new array with the clause at the end instead of altering the existing children
        // collection.
        relationship.RootClauseGroup.Children = relationship.RootClauseGroup.Children
            .Append(relationshipClause).ToArray();
    }

    public void DeleteRelationship(IPipeline pipeline, RelationshipId id)
    {
        pipeline.RemoveRelationship(id);
    }

    public void ReplaceWith(IPipeline pipeline, IFlexibleRelationshipState relationship)
    {
        // The old relationship with this id is removed before the replacement is added.
        pipeline.RemoveRelationship(relationship.Id);
        pipeline.AddFlexibleRelationship(relationship);
    }

    public void ReplaceWith(IPipeline pipeline, ICubeRelationshipState relationship)
    {
        pipeline.RemoveRelationship(relationship.Id);
        pipeline.AddCubeRelationship(relationship);
    }
}
