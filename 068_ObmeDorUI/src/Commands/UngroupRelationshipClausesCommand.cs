/*
 * Supplies the flexible relationship condition view model for RelationshipId as the condition of
 * the inherited ungroup command, with GroupId naming the group.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Relationship;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class UngroupRelationshipClausesCommand : UngroupConditionClausesCommand
{
    private readonly RelationshipConditionSettingsViewModelFactory _relationshipConditionSettingsViewModelFactory;

    public UngroupRelationshipClausesCommand(UICommon.Validation.IValidationRunner validationRunner, RelationshipConditionSettingsViewModelFactory relationshipConditionSettingsViewModelFactory) : base(validationRunner)
    {
        _relationshipConditionSettingsViewModelFactory = relationshipConditionSettingsViewModelFactory;
    }

    /// <summary>
    /// Unlike the grouping variant, RelationshipId is not required and defaults to Guid.Empty.
    /// </summary>
    public Guid RelationshipId { get; set; }

    public override Guid GroupId { get; set; }

    /// <summary>
    /// Evaluated on each access, so the factory is called again every time the condition is read.
    /// </summary>
    protected override IConditionViewModel Condition => _relationshipConditionSettingsViewModelFactory.CreateFlexibleRelationshipConditionViewModel(RelationshipId);
}
