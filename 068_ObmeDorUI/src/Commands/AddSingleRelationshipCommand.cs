/*
 * Adds one cube relationship, identified by RelationshipId, to the injected pipeline through the
 * relationship updater. The call is wrapped by the validation runner.
 */
using System;
using ObmeDor.UICommon.Validation;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class AddSingleRelationshipCommand : ICommand
{
    private IAddCubeRelationshipUpdater _addCubeRelationshipUpdater;
    private IValidationRunner _validationRunner;
    private IPipeline _pipeline;

    public AddSingleRelationshipCommand(IAddCubeRelationshipUpdater addCubeRelationshipUpdater, IValidationRunner validationRunner, IPipeline pipeline)
    {
        _addCubeRelationshipUpdater = addCubeRelationshipUpdater;
        _validationRunner = validationRunner;
        _pipeline = pipeline;
    }

    public Guid RelationshipId { get; set; }

    public void Execute()
    {
        // The Guid property is wrapped in the RelationshipId domain type before it is passed to
        // the updater.
        _validationRunner.RunAndValidate(() => { _addCubeRelationshipUpdater.AddRelationship(_pipeline, new RelationshipId(RelationshipId)); });
    }

    /// <summary>
    /// Revert does no work, so the relationship added by Execute is kept.
    /// </summary>
    public void Revert()
    {
    }
}
