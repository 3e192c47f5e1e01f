/*
 * Sets a property on one mapping of a pipeline relationship through the base SetPropertyCommand.
 * Execute and Revert both run inside the validation runner, so validation is stopped during the
 * change and restarted after it. The target mapping is located by RelationshipId and MappingId.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Relationship;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class RelationshipMappingSetPropertyCommand
    : SetPropertyCommand<RelationshipMappingViewModel>
{
    private readonly IPipeline pipeline;
    private readonly IValidationRunner validationRunner;
    private readonly RelationshipMappingsViewModelFactory relationshipMappingsViewModelFactory;

    public RelationshipMappingSetPropertyCommand(
        IPipeline pipeline,
        IPelvazoPropertyBinder propertyBinder,
        IValidationRunner validationRunner,
        RelationshipMappingsViewModelFactory relationshipMappingsViewModelFactory)
        : base(propertyBinder)
    {
        this.pipeline = pipeline;
        this.validationRunner = validationRunner;
        this.relationshipMappingsViewModelFactory = relationshipMappingsViewModelFactory;
    }

    public Guid RelationshipId { get; set; }

    public Guid MappingId { get; set; }

    /// <summary>
    /// A fresh mappings view model is built from the pipeline on every access, and the mapping with
    /// MappingId is picked from it. First throws InvalidOperationException when no mapping has that
    /// id.
    /// </summary>
    protected override RelationshipMappingViewModel Target => relationshipMappingsViewModelFactory
        .CreateRelationshipMappingsViewModel(pipeline, RelationshipId)
        .Mappings
        .First(m => m.Id == MappingId);

    public override void Execute()
    {
        validationRunner.RunAndValidate(() => base.Execute());
    }

    public override void Revert()
    {
        validationRunner.RunAndValidate(() => base.Revert());
    }
}
