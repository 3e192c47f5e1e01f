using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Helper.Dependencies;

/// <summary>
/// Deletes what a deletion takes with it: first the lookups, union steps, relationships and script
/// references held by surviving pipelines and scripts, while the pipelines they name can still be
/// resolved, then the dependent pipelines and data sources.
/// </summary>
[InstancePerDependency]
public class DependentObjectsDeleter : IDependentObjectsDeleter
{
    private readonly IRepository repository;
    private readonly IPipelineRelationshipMutator relationshipMutator;
    private readonly IRemoveColumnsCascader removeColumnsCascader;
    private readonly IDeleteStepUpdater deleteStepUpdater;

    public DependentObjectsDeleter(IRepository repository, IPipelineRelationshipMutator relationshipMutator, IRemoveColumnsCascader removeColumnsCascader, IDeleteStepUpdater deleteStepUpdater)
    {
        this.repository = repository;
        this.relationshipMutator = relationshipMutator;
        this.removeColumnsCascader = removeColumnsCascader;
        this.deleteStepUpdater = deleteStepUpdater;
    }

    public void DeleteDependentObjects(IDependentObjectsForDeletion dependentObjectsForDeletion)
    {
        foreach (var lookup in dependentObjectsForDeletion.Lookups)
        {
            removeColumnsCascader.RemoveFromStep(lookup.PipelineDependency, lookup.StepId, [lookup.ColumnId]);
        }

        foreach (var union in dependentObjectsForDeletion.UnionSteps)
        {
            deleteStepUpdater.DeleteStep(union.PipelineDependency, union.Step.Id);
        }

        foreach (var relationship in dependentObjectsForDeletion.Relationships)
        {
            relationshipMutator.DeleteRelationship(relationship.PipelineDependency, relationship.Relationship.Id);
        }

        foreach (var relationship in dependentObjectsForDeletion.ManyToManyRelationships)
        {
            relationshipMutator.DeleteRelationship(relationship.PipelineDependency, relationship.Relationship.Id);
        }

        foreach (var relationship in dependentObjectsForDeletion.ReferenceRelationships)
        {
            relationshipMutator.DeleteRelationship(relationship.PipelineDependency, relationship.Relationship.Id);
        }

        // Only the explicit dependencies can be dropped; a pipeline named in the script's SQL stays
        // in its text.
        foreach (var reference in dependentObjectsForDeletion.ProcessScriptPipelineReferences)
        {
            reference.ProcessScript.ExplicitPipelineDependencies = reference.ProcessScript.ExplicitPipelineDependencies
                .Where(d => !Equals(d.Pipeline.Resolve(), reference.Pipeline))
                .ToList();
        }

        foreach (var pipeline in dependentObjectsForDeletion.Pipelines)
        {
            repository.Delete(pipeline);
        }

        foreach (var dataSource in dependentObjectsForDeletion.DataSources)
        {
            repository.Delete(dataSource);
        }
    }
}
