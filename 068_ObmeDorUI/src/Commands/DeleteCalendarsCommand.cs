/*
 * Deletes calendars from the injected pipeline by passing their ids to the delete-calendars
 * updater inside the validation runner's callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class DeleteCalendarsCommand : ICommand
{
    private readonly IDeleteCalendarsUpdater _deleteCalendarsUpdater;
    private readonly IValidationRunner _validationRunner;
    private readonly IPipeline _pipeline;

    public DeleteCalendarsCommand(IDeleteCalendarsUpdater deleteCalendarsUpdater, IValidationRunner validationRunner, IPipeline pipeline)
    {
        _deleteCalendarsUpdater = deleteCalendarsUpdater;
        _validationRunner = validationRunner;
        _pipeline = pipeline;
    }

    /// <summary>
    /// Because the property is required, the object initializer must set CalendarIds.
    /// </summary>
    public required IEnumerable<Guid> CalendarIds { get; set; }

    public void Execute()
    {
        // ToArray runs when the callback does and enumerates CalendarIds once, so the updater gets
        // a fixed array; duplicate ids are passed on as they are.
        _validationRunner.RunAndValidate(() => _deleteCalendarsUpdater.DeleteCalendars(CalendarIds.ToArray(), _pipeline));
    }

    public void Revert()
    {
    }
}
