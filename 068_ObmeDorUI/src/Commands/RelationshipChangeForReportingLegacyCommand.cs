/*
 * Switches a relationship between the ForReporting and Flexible kinds through its view model. Both
 * Execute and Revert run inside the validation runner.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Relationship;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class RelationshipChangeForReportingLegacyCommand(
    IValidationRunner validationRunner,
    RelationshipViewModelFactory relationshipViewModelFactory)
    : ICommand
{
    private readonly IValidationRunner _validationRunner = validationRunner;
    private readonly RelationshipViewModelFactory _relationshipViewModelFactory = relationshipViewModelFactory;

    public Guid RelationshipId { get; set; }
    public bool ForReporting { get; set; }

    public void Execute() => _validationRunner.RunAndValidate(() =>
    {
        Relationship.Kind = ForReporting ? RelationshipType.ForReporting : RelationshipType.Flexible;
    });
    public void Revert() => _validationRunner.RunAndValidate(() =>
    {
        // Revert flips whichever kind is current instead of restoring a stored value: ForReporting
        // becomes Flexible, and any other kind becomes ForReporting.
        Relationship.Kind = Relationship.Kind is RelationshipType.ForReporting
            ? RelationshipType.Flexible
            : RelationshipType.ForReporting;
    });

    /// <summary>
    /// Asks the factory on every access, so each read reflects the current relationship.
    /// </summary>
    private IRelationshipViewModel Relationship => _relationshipViewModelFactory.CreateRelationshipDetails(RelationshipId);
}
