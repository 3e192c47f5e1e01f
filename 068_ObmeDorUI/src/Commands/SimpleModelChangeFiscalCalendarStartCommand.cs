/*
 * Changes the start day and month of one fiscal calendar in the simple model's date pipeline and
 * can undo the change. Execute saves the calendar's current values in fields before writing the
 * new ones. Revert writes the saved values back, so it only means something after Execute on the
 * same instance. Both go through UpdateCalendar, which finds the calendar in the date settings.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
	[UsedInTypeScript]
	public class SimpleModelChangeFiscalCalendarStartCommand : ICommand
	{
		private readonly ISimpleModelDatePipelineContext _context;
		private readonly IValidationRunner _validationRunner;

		/// <summary>
		/// These stay 0 until Execute runs, and a Revert before that would write those zeros back.
		/// </summary>
		private int _previousCalendarStartDay;
		private int _previousCalendarStartMonth;

		public SimpleModelChangeFiscalCalendarStartCommand(ISimpleModelDatePipelineContext context, IValidationRunner validationRunner)
		{
			_context = context;
			_validationRunner = validationRunner;
		}

		public required Guid CalendarId { get; set; }
		public required int CalendarStartDay { get; set; }
		public required int CalendarStartMonth { get; set; }

		public void Execute()
		{
			UpdateCalendar(calendar =>
			{
				_previousCalendarStartDay = calendar.CalendarStartDay;
				_previousCalendarStartMonth = calendar.CalendarStartMonth;
				calendar.CalendarStartDay = CalendarStartDay;
				calendar.CalendarStartMonth = CalendarStartMonth;
			});
		}

		public void Revert()
		{
			UpdateCalendar(calendar =>
			{
				calendar.CalendarStartDay = _previousCalendarStartDay;
				calendar.CalendarStartMonth = _previousCalendarStartMonth;
			});
		}

		private void UpdateCalendar(Action<FiscalCalendarHierarchy> updateCalendar)
		{
			_context.RunForDatePipeline(datePipeline =>
			{
				var dateSettingsProvider = new DateSettingsProvider(datePipeline);

				// Single throws when no hierarchy, or more than one, has CalendarId. The cast
				// throws when the match is not a FiscalCalendarHierarchy.
				_validationRunner.RunAndValidate(() => updateCalendar((FiscalCalendarHierarchy)dateSettingsProvider
					.DateSettings.CalendarHierarchies.Single(h => h.Id == CalendarId)));
			});
		}
	}
}
