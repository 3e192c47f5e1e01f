/*
 * Sets the week pattern of one fiscal calendar in the simple model's date pipeline and keeps the
 * old pattern so Revert can restore it. The lookup in UpdateCalendar works the same way as in
 * SimpleModelChangeFiscalCalendarStartCommand.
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
	public class SimpleModelChangeFiscalCalendarWeekPatternCommand : ICommand
	{
		private readonly ISimpleModelDatePipelineContext _context;
		private readonly IValidationRunner _validationRunner;

		/// <summary>
		/// Filled by Execute. A Revert before Execute writes the enum's default value.
		/// </summary>
		private WeekPattern _previousWeekPattern;

		public SimpleModelChangeFiscalCalendarWeekPatternCommand(ISimpleModelDatePipelineContext context, IValidationRunner validationRunner)
		{
			_context = context;
			_validationRunner = validationRunner;
		}

		public required Guid CalendarId { get; set; }
		public required WeekPattern WeekPattern { get; set; }

		public void Execute()
		{
			UpdateCalendar(calendar =>
			{
				_previousWeekPattern = calendar.WeekPattern;
				calendar.WeekPattern = WeekPattern;
			});
		}

		public void Revert()
		{
			UpdateCalendar(calendar =>
			{
				calendar.WeekPattern = _previousWeekPattern;
			});
		}

		private void UpdateCalendar(Action<FiscalCalendarHierarchy> updateCalendar)
		{
			_context.RunForDatePipeline(datePipeline =>
			{
				var dateSettingsProvider = new DateSettingsProvider(datePipeline);

				// A new DateSettingsProvider is built on every call. Single needs exactly one
				// hierarchy with CalendarId, and the cast needs that hierarchy to be fiscal.
				_validationRunner.RunAndValidate(() => updateCalendar((FiscalCalendarHierarchy)dateSettingsProvider
					.DateSettings.CalendarHierarchies.Single(h => h.Id == CalendarId)));
			});
		}
	}
}
