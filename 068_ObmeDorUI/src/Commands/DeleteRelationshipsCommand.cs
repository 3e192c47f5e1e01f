/*
 * Deletes a batch of pipeline relationships by id. Execute runs the deletion inside the validation
 * runner, which stops view-state validation before the change and restarts it afterwards. Revert
 * is not supported.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class DeleteRelationshipsCommand : ICommand
{
    private readonly IPipeline pipeline;
    private readonly IValidationRunner validationRunner;
    private readonly IPipelineRelationshipMutator relationshipMutator;

    public DeleteRelationshipsCommand(
        IPipeline pipeline,
        IValidationRunner validationRunner,
        IPipelineRelationshipMutator relationshipMutator)
    {
        this.pipeline = pipeline;
        this.validationRunner = validationRunner;
        this.relationshipMutator = relationshipMutator;
    }

    public Guid[] RelationshipIds { get; set; }

    public void Execute()
    {
        validationRunner.RunAndValidate(InnerExecute);
    }

    public void Revert()
    {
        throw new NotSupportedException();
    }

    private void InnerExecute()
    {
        // Each Guid is wrapped as a RelationshipId and gathered into a hash set, so an id listed
        // twice is handed to the mutator once.
        RelationshipIds
            .ToHashSet(id => new RelationshipId(id))
            .ForEach(id => relationshipMutator.DeleteRelationship(pipeline, id));
    }
}
