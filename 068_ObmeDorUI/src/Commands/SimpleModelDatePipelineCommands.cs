/*
 * Sets properties on the simple model's date pipeline. One command targets the pipeline's loader
 * view model, and the other targets a calendar hierarchy chosen by CalendarId. Both run the change
 * inside RunForDatePipeline and the validation runner, and on Execute they keep whatever the
 * property binder returns as the old value. On Revert they write that saved value back through the
 * same path.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class
    SimpleModelLoaderSetPropertyCommand : ICommand {
    private readonly IPelvazoPropertyBinder               _propertyBinder;
    private readonly ISimpleModelDatePipelineContext _simpleModelsDatePipelineContext;
    private readonly IValidationRunner               _validationRunner;
    private readonly LoaderViewModelFactory          _loaderViewModelFactory;
    /// <summary>
    /// Holds what UpdateProperty returned in the last Execute. It is null until Execute has run, so
    /// a Revert before that passes null as the value.
    /// </summary>
    private          string                           _oldValue;

    public SimpleModelLoaderSetPropertyCommand(IPelvazoPropertyBinder          propertyBinder,
        ISimpleModelDatePipelineContext context,
        IValidationRunner               validationRunner,
        LoaderViewModelFactory          loaderViewModelFactory) {
        _propertyBinder                  = propertyBinder;
        _simpleModelsDatePipelineContext = context;
        _validationRunner                = validationRunner;
        _loaderViewModelFactory          =  loaderViewModelFactory;
    }

    public required string PropertyName  { get; set; }
    public required string PropertyValue { get; set; }

    public void Execute() => _oldValue = SetProperty(PropertyValue);

    public void Revert() => SetProperty(_oldValue);

    /// <summary>
    /// oldValue is declared outside the validation delegate so the assignment made inside it can be
    /// returned from the pipeline callback. For example, setting PropertyValue "B" where
    /// UpdateProperty returns "A" stores "A", and Revert then sets "A" again.
    /// </summary>
    private string SetProperty(string value) => _simpleModelsDatePipelineContext.RunForDatePipeline(datePipeline => {
        string oldValue = null;
        // The loader view model is rebuilt from the pipeline on each call, so Execute and Revert
        // each bind against a fresh instance.
        _validationRunner.RunAndValidate(() => oldValue = _propertyBinder.UpdateProperty(_loaderViewModelFactory.Build(datePipeline), PropertyName, value));
        return oldValue;
    });
}

public class
    SimpleModelCalendarSetPropertyCommand : ICommand {
    private readonly IPelvazoPropertyBinder                               _propertyBinder;
    private readonly ISimpleModelDatePipelineContext                 _simpleModelsDatePipelineContext;
    private readonly IValidationRunner                               _validationRunner;
    private readonly CalendarHierarchyViewModelFactory               _calendarHierarchyViewModelFactory;
    /// <summary>
    /// Same role as in the loader command: it holds the saved value for Revert and is null before
    /// any Execute.
    /// </summary>
    private          string                                           _oldValue;

    public SimpleModelCalendarSetPropertyCommand(IPelvazoPropertyBinder propertyBinder,
        ISimpleModelDatePipelineContext context,
        IValidationRunner validationRunner,
        CalendarHierarchyViewModelFactory calendarHierarchyViewModelFactory) {
        _propertyBinder = propertyBinder;
        _simpleModelsDatePipelineContext = context;
        _validationRunner = validationRunner;
        _calendarHierarchyViewModelFactory = calendarHierarchyViewModelFactory;
    }

    public required string PropertyName  { get; set; }
    public required string PropertyValue { get; set; }

    /// <summary>
    /// Picks the calendar within the date pipeline. It must stay the same between Execute and
    /// Revert, because BuildCalendar reads it each time.
    /// </summary>
    public required Guid CalendarId   { get; set; }

    public void Execute() => _oldValue = SetProperty(PropertyValue);

    public void Revert() => SetProperty(_oldValue);

    private string SetProperty(string value) =>
        _simpleModelsDatePipelineContext.RunForDatePipeline(datePipeline => {
                string oldValue = null;
                _validationRunner.RunAndValidate(() =>
                {
                    oldValue = _propertyBinder.UpdateProperty(
                                               BuildCalendar(datePipeline),
                                               PropertyName,
                                               value);
                });
                return oldValue;
            });

    private CalendarHierarchyViewModel BuildCalendar(IPipeline<IFromDateSettingsLoader> datePipeline) => _calendarHierarchyViewModelFactory.Build(CalendarId, datePipeline);
}
