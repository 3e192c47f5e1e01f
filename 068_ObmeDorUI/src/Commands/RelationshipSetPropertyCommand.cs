/*
 * Sets a property on a relationship's view model through the base SetPropertyCommand. Execute and
 * Revert are both wrapped by the validation runner, so validation is stopped during the change and
 * restarted after it.
 */
using System;
using ObmeDor.UI.Models.Relationship;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class RelationshipSetPropertyCommand : SetPropertyCommand<IRelationshipViewModel>
{
    private readonly RelationshipViewModelFactory relationshipViewModelFactory;
    private readonly IValidationRunner validationRunner;

    public RelationshipSetPropertyCommand(
        IPelvazoPropertyBinder propertyBinder,
        RelationshipViewModelFactory relationshipViewModelFactory,
        IValidationRunner validationRunner)
        : base(propertyBinder)
    {
        this.relationshipViewModelFactory = relationshipViewModelFactory;
        this.validationRunner = validationRunner;
    }

    public Guid RelationshipId { get; set; }

    /// <summary>
    /// Built anew from RelationshipId by the factory on every access rather than cached, so Execute
    /// and Revert each work on a freshly created view model.
    /// </summary>
    protected override IRelationshipViewModel Target => relationshipViewModelFactory
        .CreateRelationshipDetails(RelationshipId);

    public override void Execute()
    {
        validationRunner.RunAndValidate(() => base.Execute());
    }

    public override void Revert()
    {
        validationRunner.RunAndValidate(() => base.Revert());
    }
}
