/*
 * Aims the insert-clause command at the filter of the step identified by StepId, using the step
 * filter view model factory.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UI.Models.Step;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class InsertFilterClauseCommand : InsertConditionClauseCommand
{
    private readonly StepFilterViewModelFactory _stepFilterViewModelFactory;

    public InsertFilterClauseCommand(
        IValidationRunner validationRunner,
        StepFilterViewModelFactory stepFilterViewModelFactory)
        : base(validationRunner)
    {
        _stepFilterViewModelFactory = stepFilterViewModelFactory;
    }

    public required Guid StepId { get; set; }
    public override required Guid NewClauseId { get; set; }
    public override required Guid BeforeId { get; set; }

    /// <summary>
    /// Built by the factory on each read, so execute and revert each fetch the step's filter again
    /// instead of keeping one instance.
    /// </summary>
    protected override IConditionViewModel Condition =>
        _stepFilterViewModelFactory.Build(StepId);
}
