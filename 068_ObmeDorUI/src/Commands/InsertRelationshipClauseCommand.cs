/*
 * Aims the insert-clause command at a relationship's condition, taken from the flexible
 * relationship condition view model that the factory creates for RelationshipId.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Relationship;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class InsertRelationshipClauseCommand : InsertConditionClauseCommand
{
    private readonly RelationshipConditionSettingsViewModelFactory _relationshipConditionSettingsViewModelFactory;

    public InsertRelationshipClauseCommand(
        IValidationRunner validationRunner,
        RelationshipConditionSettingsViewModelFactory relationshipConditionSettingsViewModelFactory)
        : base(validationRunner)
    {
        _relationshipConditionSettingsViewModelFactory = relationshipConditionSettingsViewModelFactory;
    }

    public required Guid RelationshipId { get; set; }
    public override required Guid NewClauseId { get; set; }
    public override required Guid BeforeId { get; set; }

    /// <summary>
    /// Evaluated on every access, so the insert and the later removal on revert each obtain the
    /// condition through the factory again.
    /// </summary>
    protected override IConditionViewModel Condition =>
        _relationshipConditionSettingsViewModelFactory
            .CreateFlexibleRelationshipConditionViewModel(RelationshipId);
}
