/*
 * Aims the add-clause command at the filter of one pipeline step, using the filter view model that
 * the step filter factory builds for StepId.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UI.Models.Step;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class AddFilterClauseCommand : AddConditionClauseCommand
{
    private readonly StepFilterViewModelFactory _stepFilterViewModelFactory;

    public AddFilterClauseCommand(
        IValidationRunner validationRunner,
        StepFilterViewModelFactory stepFilterViewModelFactory)
        : base(validationRunner)
    {
        _stepFilterViewModelFactory = stepFilterViewModelFactory;
    }

    public required Guid StepId { get; set; }
    public override required Guid NewClauseId { get; set; }

    /// <summary>
    /// Rebuilt through the factory on every read, so DoExecute and DoRevert each fetch the step's
    /// filter anew rather than sharing one instance.
    /// </summary>
    protected override IConditionViewModel Condition =>
        _stepFilterViewModelFactory.Build(StepId);
}
