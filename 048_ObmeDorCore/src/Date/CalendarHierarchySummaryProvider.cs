/*
 * Turns a calendar hierarchy into a summary of its settings as strings. A visitor lets fiscal and
 * regular hierarchies each produce their own summary type, and the fiscal summary also carries the
 * start day and month, the week pattern and the year naming.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.SummaryModel;
using Pelvazo.Text;

namespace ObmeDor.Core.Date
{
	[SingleInstance]
	public class CalendarHierarchySummaryProvider
	{
		public ICalendarHierarchySummary SummarizeSettings(CalendarHierarchy hierarchy)
		{
			// A new visitor is built for each call; it keeps no state, so concurrent use through
			// the single instance does not interfere.
			return hierarchy.Accept(new CalendarHierarchySummaryVisitor());
		}

		private class CalendarHierarchySummaryVisitor : ICalendarHierarchyVisitor<ICalendarHierarchySummary>
		{
			public ICalendarHierarchySummary Visit(FiscalCalendarHierarchy hierarchy)
			{
				return new FiscalCalendarHierarchySettingSummary(hierarchy.FirstDayOfWeek.ToString(),
				                                                 hierarchy.CalendarStartDay.ToPlainString(),
				                                                 hierarchy.CalendarStartMonth.ToPlainString(),
				                                                 hierarchy.WeekPattern.ToString(),
				                                                 hierarchy.YearNamingConvention.ToString(),
				                                                 SummarizeTimePeriods(hierarchy.TimePeriods));
			}

			public ICalendarHierarchySummary Visit(RegularCalendarHierarchy hierarchy)
			{
				return new RegularCalendarHierarchySettingSummary(hierarchy.FirstDayOfWeek.ToString(),
				                                                  SummarizeTimePeriods(hierarchy.TimePeriods));
			}

			/// <summary>
			/// Lists the set flags in a fixed order joined by "|", whatever their numeric values.
			/// For example, Year, Month and Date set gives "Year|Month|Date", and an empty set
			/// gives "None". Flags not in the array are left out of the text.
			/// </summary>
			private static string SummarizeTimePeriods(TimePeriods timePeriods)
			{
				if (timePeriods == TimePeriods.None)
				{
					return TimePeriods.None.ToString();
				}

				return new[]
				       {
					       TimePeriods.Year,
					       TimePeriods.Semester,
					       TimePeriods.Quarter,
					       TimePeriods.Month,
					       TimePeriods.Week,
					       TimePeriods.Date
				       }.Where(f => timePeriods.HasFlag(f))
				        .Select(f => f.ToString())
				        .Join("|");
			}
		}
	}
}
