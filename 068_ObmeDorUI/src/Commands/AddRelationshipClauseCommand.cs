/*
 * Aims the add-clause command at a relationship's condition, taken from the flexible relationship
 * condition view model that the factory creates for RelationshipId.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Relationship;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class AddRelationshipClauseCommand : AddConditionClauseCommand
{
    private readonly RelationshipConditionSettingsViewModelFactory _relationshipConditionSettingsViewModelFactory;

    public AddRelationshipClauseCommand(
        IValidationRunner validationRunner,
        RelationshipConditionSettingsViewModelFactory relationshipConditionSettingsViewModelFactory)
        : base(validationRunner)
    {
        _relationshipConditionSettingsViewModelFactory = relationshipConditionSettingsViewModelFactory;
    }

    public required Guid RelationshipId { get; set; }
    public override required Guid NewClauseId { get; set; }

    /// <summary>
    /// Evaluated on each access, so every execute or revert asks the factory again; RelationshipId
    /// is required and so is set when the command is created.
    /// </summary>
    protected override IConditionViewModel Condition =>
        _relationshipConditionSettingsViewModelFactory
            .CreateFlexibleRelationshipConditionViewModel(RelationshipId);
}
