/*
 * Adds the many-to-many relationship whose Guid the client sets in RelationshipId to the injected
 * pipeline, through the relationship updater. Execute wraps the Guid in a RelationshipId and runs
 * the update inside the validation runner. Revert does nothing, so this command cannot undo the
 * change.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class AddManyToManyRelationshipCommand(
    IAddManyToManyRelationshipUpdater addManyToManyRelationshipUpdater,
    IValidationRunner validationRunner,
    IPipeline pipeline) : ICommand
{
    private readonly IAddManyToManyRelationshipUpdater _addManyToManyRelationshipUpdater = addManyToManyRelationshipUpdater;
    private readonly IValidationRunner _validationRunner = validationRunner;
    private readonly IPipeline _pipeline = pipeline;

    public Guid RelationshipId { get; set; }

    public void Execute() =>
        _validationRunner.RunAndValidate(() => _addManyToManyRelationshipUpdater.AddRelationship(_pipeline, new RelationshipId(RelationshipId)));

    public void Revert() {}
}
