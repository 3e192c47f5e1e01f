/*
 * Supplies the step filter view model built for StepId as the condition of the inherited ungroup
 * command, with GroupId naming the group.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UI.Models.Step;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class UngroupFilterClausesCommand : UngroupConditionClausesCommand
{
    private readonly StepFilterViewModelFactory _stepFilterViewModelFactory;

    public UngroupFilterClausesCommand(UICommon.Validation.IValidationRunner validationRunner, StepFilterViewModelFactory stepFilterViewModelFactory) : base(validationRunner)
    {
        _stepFilterViewModelFactory = stepFilterViewModelFactory;
    }
    /// <summary>
    /// Unlike the grouping variant, StepId is not required; if it is unset, Guid.Empty reaches the
    /// factory.
    /// </summary>
    public Guid StepId { get; set; }

    public override Guid GroupId { get; set; }

    /// <summary>
    /// Built anew on every read, always for the current StepId.
    /// </summary>
    protected override IConditionViewModel Condition => _stepFilterViewModelFactory.Build(StepId);
}
