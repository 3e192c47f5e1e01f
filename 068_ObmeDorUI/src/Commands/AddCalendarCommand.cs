/*
 * Adds a calendar of a given CalendarType and id to a pipeline whose loader is typed as
 * IFromDateSettingsLoader, with the update run inside the validation runner. Both properties are
 * required, so they must be set in the object initializer.
 */
using System;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UICommon.Validation;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class AddCalendarCommand : ICommand
{
    private IAddCalendarUpdater _addCalendarUpdater;
    private IValidationRunner _validationRunner;
    private IPipeline<IFromDateSettingsLoader> _pipeline;

    public AddCalendarCommand(IAddCalendarUpdater addCalendarUpdater, IValidationRunner validationRunner, IPipeline<IFromDateSettingsLoader> pipeline)
    {
        _addCalendarUpdater = addCalendarUpdater;
        _validationRunner = validationRunner;
        _pipeline = pipeline;
    }

    public required CalendarType CalendarType { get; set; }

    public required Guid CalendarId { get; set; }

    public void Execute()
    {
        _validationRunner.RunAndValidate(() => { _addCalendarUpdater.AddCalendar(_pipeline, CalendarType, CalendarId); });
    }

    /// <summary>
    /// Revert does no work, so a calendar added by Execute stays in the pipeline.
    /// </summary>
    public void Revert()
    {
    }
}
