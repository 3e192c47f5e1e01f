/*
 * Aims the remove-clauses command at the filter of the step identified by StepId, using the step
 * filter view model factory.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UI.Models.Step;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class RemoveFilterClausesCommand : RemoveConditionClausesCommand
{
    private readonly StepFilterViewModelFactory _stepFilterViewModelFactory;

    public RemoveFilterClausesCommand(
        IValidationRunner validationRunner,
        StepFilterViewModelFactory stepFilterViewModelFactory)
        : base(validationRunner)
    {
        _stepFilterViewModelFactory = stepFilterViewModelFactory;
    }

    public required Guid StepId { get; set; }
    public override required IEnumerable<Guid> ClauseIds { get; set; }

    /// <summary>
    /// Rebuilt through the factory on every read, so the removal works on the step's filter as
    /// obtained at execute time.
    /// </summary>
    protected override IConditionViewModel Condition =>
        _stepFilterViewModelFactory.Build(StepId);
}
