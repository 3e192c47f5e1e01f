/*
 * Aims the remove-clauses command at a relationship's condition, taken from the flexible
 * relationship condition view model that the factory creates for RelationshipId.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Relationship;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class RemoveRelationshipClausesCommand : RemoveConditionClausesCommand
{
    private readonly RelationshipConditionSettingsViewModelFactory _relationshipConditionSettingsViewModelFactory;

    public RemoveRelationshipClausesCommand(
        IValidationRunner validationRunner,
        RelationshipConditionSettingsViewModelFactory relationshipConditionSettingsViewModelFactory)
        : base(validationRunner)
    {
        _relationshipConditionSettingsViewModelFactory = relationshipConditionSettingsViewModelFactory;
    }

    public required Guid RelationshipId { get; set; }
    public override required IEnumerable<Guid> ClauseIds { get; set; }

    /// <summary>
    /// Evaluated on each access, so the condition is obtained when DoExecute runs, not when the
    /// command is built; RelationshipId is required and set at creation.
    /// </summary>
    protected override IConditionViewModel Condition =>
        _relationshipConditionSettingsViewModelFactory
            .CreateFlexibleRelationshipConditionViewModel(RelationshipId);
}
