/*
 * Aims the set-group-operator command at the filter of the step identified by StepId, using the
 * step filter view model factory.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UI.Models.Step;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class SetClauseGroupLogicalOperatorCommand
    : SetConditionClauseGroupLogicalOperatorCommand
{
    private readonly StepFilterViewModelFactory _stepFilterViewModelFactory;

    public SetClauseGroupLogicalOperatorCommand(
        IValidationRunner validationRunner,
        StepFilterViewModelFactory stepFilterViewModelFactory)
        : base(validationRunner)
    {
        _stepFilterViewModelFactory = stepFilterViewModelFactory;
    }

    public required Guid StepId { get; set; }
    public override required Guid GroupId { get; set; }
    public override required LogicalOperator Operator { get; set; }

    /// <summary>
    /// Rebuilt on every read, so the base class's read of the old operator and its write of the new
    /// one each fetch the step's filter again.
    /// </summary>
    protected override IConditionViewModel Condition =>
        _stepFilterViewModelFactory.Build(StepId);
}
