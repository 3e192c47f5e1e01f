/*
 * Groups clauses of one step's filter: the step filter view model built for StepId is the
 * condition in which the base class groups ClauseIds and which it ungroups on revert.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UI.Models.Step;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class GroupFilterClausesCommand : GroupConditionClausesCommand
{
    private readonly StepFilterViewModelFactory _stepFilterViewModelFactory;

    public GroupFilterClausesCommand(UICommon.Validation.IValidationRunner validationRunner, StepFilterViewModelFactory stepFilterViewModelFactory) : base(validationRunner)
    {
        _stepFilterViewModelFactory = stepFilterViewModelFactory;
    }
    public required Guid StepId { get; set; }

    public override required IEnumerable<Guid> ClauseIds { get; set; }

    /// <summary>
    /// Built anew on every read, so execute and revert each get a fresh view model for the current
    /// StepId.
    /// </summary>
    protected override IConditionViewModel Condition => _stepFilterViewModelFactory.Build(StepId);
}
