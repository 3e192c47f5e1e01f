/*
 * Summarizes date settings as text. The first and effective last days are written as yyyy-MM-dd
 * under the invariant culture, so the text does not depend on the thread culture. The summary also
 * carries the date format string and one summary per hierarchy from the injected provider, in list
 * order.
 */
using System.Globalization;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.Date
{
	[SingleInstance]
	public class DateSettingSummaryProvider
	{
		private readonly CalendarHierarchySummaryProvider _calendarHierarchySummaryProvider;

		public DateSettingSummaryProvider(CalendarHierarchySummaryProvider calendarHierarchySummaryProvider)
		{
			_calendarHierarchySummaryProvider = calendarHierarchySummaryProvider;
		}

		public DateSettingSummary SummarizeSettings(DateSettings dateSettings)
		{
			return new DateSettingSummary(
				dateSettings.FirstDay.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
				dateSettings.EffectiveLastDay.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
				dateSettings.DateFormatString,
				dateSettings.CalendarHierarchies
				            .Select(c => _calendarHierarchySummaryProvider.SummarizeSettings(c))
				            .ToList());
		}
	}
}
