/*
 * Sets a property on the filter view model of one step through the inherited property-setting
 * logic, then asks the change-filter updater to update that step, with both steps inside a single
 * validation run.
 */
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UI.Models.Step;
using ObmeDor.UI.Models.Step.Filter;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class FilterSetPropertyCommand : SetPropertyCommand<FilterViewModel>
{
    private readonly IValidationRunner _validationRunner;
    private readonly StepFilterViewModelFactory _stepFilterFilterViewModelFactory;
    private readonly IChangeFilterUpdater _changeFilterUpdater;

    public FilterSetPropertyCommand(IPelvazoPropertyBinder propertyBinder,
        IValidationRunner validationRunner,
        StepFilterViewModelFactory stepFilterFilterViewModelFactory,
        IChangeFilterUpdater changeFilterUpdater)
        : base(propertyBinder)
    {
        _validationRunner = validationRunner;
        _stepFilterFilterViewModelFactory = stepFilterFilterViewModelFactory;
        _changeFilterUpdater = changeFilterUpdater;
    }

    public Guid StepId { get; set; }

    /// <summary>
    /// Built from StepId on each access, so the property binder always works on a freshly obtained
    /// filter view model.
    /// </summary>
    protected override FilterViewModel Target => _stepFilterFilterViewModelFactory.Build(StepId);

    public override void Execute() => _validationRunner.RunAndValidate(() =>
    {
        // The property is bound first, so the updater runs with the new value already in place.
        base.Execute();
        _changeFilterUpdater.Update(StepId);
    });

    public override void Revert()
    {
    }
}
