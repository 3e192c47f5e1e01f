/*
 * Aims the set-group-operator command at a relationship's condition, taken from the flexible
 * relationship condition view model that the factory creates for RelationshipId.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.UI.Models.Relationship;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class SetRelationshipClauseGroupLogicalOperatorCommand
    : SetConditionClauseGroupLogicalOperatorCommand
{
    private readonly RelationshipConditionSettingsViewModelFactory _relationshipConditionSettingsViewModelFactory;

    public SetRelationshipClauseGroupLogicalOperatorCommand(
        IValidationRunner validationRunner,
        RelationshipConditionSettingsViewModelFactory relationshipConditionSettingsViewModelFactory)
        : base(validationRunner)
    {
        _relationshipConditionSettingsViewModelFactory = relationshipConditionSettingsViewModelFactory;
    }

    public required Guid RelationshipId { get; set; }
    public override required Guid GroupId { get; set; }
    public override required LogicalOperator Operator { get; set; }

    /// <summary>
    /// Evaluated on each access, so getting the old operator, setting the new one and restoring it
    /// on revert each ask the factory for the condition again.
    /// </summary>
    protected override IConditionViewModel Condition =>
        _relationshipConditionSettingsViewModelFactory
            .CreateFlexibleRelationshipConditionViewModel(RelationshipId);
}
