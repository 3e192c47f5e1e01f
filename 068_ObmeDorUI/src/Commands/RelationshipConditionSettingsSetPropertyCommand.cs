/*
 * Sets a property on the condition-settings view model of one relationship, chosen by
 * RelationshipId, and routes both Execute and Revert through the validation runner.
 */
using System;
using ObmeDor.UI.Models.Relationship;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;


public class RelationshipConditionSettingsSetPropertyCommand : SetPropertyCommand<RelationshipConditionSettingsViewModel> {
    private readonly            IValidationRunner                              _validationRunner;
    private readonly            RelationshipConditionSettingsViewModelFactory _relationshipConditionSettingsViewModelFactory;

    public RelationshipConditionSettingsSetPropertyCommand(IPelvazoPropertyBinder                   propertyBinder,
        IValidationRunner                   validationRunner,
        RelationshipConditionSettingsViewModelFactory relationshipConditionSettingsViewModelFactory) :
        base(propertyBinder) {
        _validationRunner = validationRunner;
        _relationshipConditionSettingsViewModelFactory = relationshipConditionSettingsViewModelFactory;
    }

    /// <summary>
    /// Target reads this on every access, so it must be set before Execute and left unchanged until
    /// Revert. Otherwise the undo is applied to a different relationship's settings.
    /// </summary>
    public Guid RelationshipId { get; set; }

    /// <summary>
    /// Built fresh on each access through the flexible-condition factory method rather than cached.
    /// </summary>
    protected override RelationshipConditionSettingsViewModel Target =>
        _relationshipConditionSettingsViewModelFactory.CreateFlexibleRelationshipConditionViewModel(RelationshipId);

    public override void Execute() {
        _validationRunner.RunAndValidate(() => base.Execute());
    }

    public override void Revert() {
        _validationRunner.RunAndValidate(() => base.Revert());
    }
}
