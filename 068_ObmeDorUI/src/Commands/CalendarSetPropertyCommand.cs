/*
 * Sets one property on a calendar hierarchy view model through the base SetPropertyCommand.
 * Execute and Revert are each wrapped in the validation runner. The target view model is built
 * from CalendarId and a loader-typed pipeline wrapper.
 */
using System;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class CalendarSetPropertyCommand : SetPropertyCommand<CalendarHierarchyViewModel>
{
    private IValidationRunner _validationRunner;
    private CalendarHierarchyViewModelFactory _calendarHierarchyViewModelFactory;
    private IPipeline _pipeline;

    /// <summary>
    /// Target is not cached: every read calls the factory again with the current CalendarId.
    /// </summary>
    protected override CalendarHierarchyViewModel Target => _calendarHierarchyViewModelFactory.Build(CalendarId, Pipeline);

    public CalendarSetPropertyCommand(IPelvazoPropertyBinder propertyBinder,
        IValidationRunner validationRunner,
        CalendarHierarchyViewModelFactory calendarHierarchyViewModelFactory,
        IPipeline pipeline)
        : base(propertyBinder)
    {
        _validationRunner = validationRunner;
        _calendarHierarchyViewModelFactory = calendarHierarchyViewModelFactory;
        _pipeline = pipeline;
    }

    public required Guid CalendarId { get; set; }

    /// <summary>
    /// Each read creates a new Pipeline&lt;IFromDateSettingsLoader&gt; around the injected untyped
    /// pipeline, which gives the factory the loader-typed pipeline it takes.
    /// </summary>
    private IPipeline<IFromDateSettingsLoader> Pipeline => new Pipeline<IFromDateSettingsLoader>(_pipeline);

    public override void Execute()
    {
        _validationRunner.RunAndValidate(() => { base.Execute(); });
    }

    public override void Revert()
    {
        _validationRunner.RunAndValidate(() => { base.Revert(); });
    }
}
