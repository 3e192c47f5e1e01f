/*
 * Deletes the calendars listed in CalendarIds from the simple model's date pipeline through the
 * delete-calendars updater. The call is placed inside the validation runner, within the context's
 * date-pipeline callback. Revert makes no change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
	[UsedInTypeScript]
	public class SimpleModelDeleteCalendarsCommand : ICommand
	{
		private readonly ISimpleModelDatePipelineContext _context;
		private readonly IValidationRunner _validationRunner;
		private readonly IDeleteCalendarsUpdater _deleteCalendarsUpdater;

		public SimpleModelDeleteCalendarsCommand(ISimpleModelDatePipelineContext context, IValidationRunner validationRunner, IDeleteCalendarsUpdater deleteCalendarsUpdater)
		{
			_context = context;
			_validationRunner = validationRunner;
			_deleteCalendarsUpdater = deleteCalendarsUpdater;
		}

		public required IEnumerable<Guid> CalendarIds { get; set; }

		public void Execute()
		{
			// ToArray copies the ids when the delegate runs, so the updater gets an array even if
			// the caller passed a lazy sequence.
			_context.RunForDatePipeline(datePipeline =>
				_validationRunner.RunAndValidate(() => _deleteCalendarsUpdater.DeleteCalendars(CalendarIds.ToArray(), datePipeline)));
		}

		public void Revert()
		{

		}
	}


}
