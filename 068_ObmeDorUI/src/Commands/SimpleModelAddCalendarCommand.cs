/*
 * Adds a calendar of the given CalendarType and CalendarId to the simple model's date pipeline.
 * The context hands the date pipeline to a callback. Inside that callback the validation runner
 * wraps the updater's AddCalendar call, so the runner sits inside the context's callback rather
 * than around it. Revert makes no change.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
	[UsedInTypeScript]
	public class SimpleModelAddCalendarCommand : ICommand
	{
		private readonly ISimpleModelDatePipelineContext _context;
		private readonly IValidationRunner _validationRunner;
		private readonly IAddCalendarUpdater _addCalendarUpdater;

		public SimpleModelAddCalendarCommand(ISimpleModelDatePipelineContext context, IValidationRunner validationRunner,
			IAddCalendarUpdater addCalendarUpdater)
		{
			_context = context;
			_validationRunner = validationRunner;
			_addCalendarUpdater = addCalendarUpdater;
		}

		/// <summary>
		/// Both properties are required, so callers must set them when they create the command.
		/// </summary>
		public required CalendarType CalendarType { get; set; }
		public required Guid CalendarId { get; set; }

		public void Execute()
		{
			_context.RunForDatePipeline(datePipeline =>
				_validationRunner.RunAndValidate(() => _addCalendarUpdater.AddCalendar(datePipeline, CalendarType, CalendarId)));
		}

		public void Revert()
		{

		}
	}


}
