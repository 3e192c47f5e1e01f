/*
 * Groups clauses of one relationship's condition: the flexible relationship condition view model
 * for RelationshipId is the condition in which the base class groups ClauseIds and which it
 * ungroups on revert.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Relationship;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class GroupRelationshipClausesCommand : GroupConditionClausesCommand
{
    private readonly RelationshipConditionSettingsViewModelFactory _relationshipConditionSettingsViewModelFactory;

    public GroupRelationshipClausesCommand(UICommon.Validation.IValidationRunner validationRunner, RelationshipConditionSettingsViewModelFactory relationshipConditionSettingsViewModelFactory) : base(validationRunner)
    {
        _relationshipConditionSettingsViewModelFactory = relationshipConditionSettingsViewModelFactory;
    }

    public required Guid RelationshipId { get; set; }

    public override required IEnumerable<Guid> ClauseIds { get; set; }

    /// <summary>
    /// Evaluated on each access, so the factory is called again for execute and again for revert,
    /// each time with the current RelationshipId.
    /// </summary>
    protected override IConditionViewModel Condition => _relationshipConditionSettingsViewModelFactory.CreateFlexibleRelationshipConditionViewModel(RelationshipId);
}
