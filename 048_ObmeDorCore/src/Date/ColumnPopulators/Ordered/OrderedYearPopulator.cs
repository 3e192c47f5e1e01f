/*
 * Fills one calendar's year level: a year caption, its order column, and a day-of-year column. The
 * caption comes from the caption formatter in the culture given at construction. The order value
 * and day of year come from the date formatter. LevelColumn reports the year column as the level.
 */
using System.Collections.Generic;
using System.Globalization;
using NodaTime;
using ObmeDor.Core.Date.Captions.Formatters;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.Date.Columns.OrderedColumns;
using ObmeDor.Core.Date.DateFormatters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;

namespace ObmeDor.Core.Date.ColumnPopulators.Ordered
{
	public class OrderedYearPopulator : OrderedColumnPopulator
	{
		readonly OrderedYearColumn _orderedYearColumn;
		readonly DayOfYearColumn _dayOfYearColumn;

		public OrderedYearPopulator(string calendarName, string columnIdPrefix, IConventionalDateFormatter dateFormatter, IConventionalDateCaptionFormatter dateCaptionFormatter, CultureInfo culture)
			: base(calendarName, columnIdPrefix, dateFormatter, dateCaptionFormatter, culture)
		{
			// Built once from the calendar name and id prefix, and listed by Columns in caption,
			// order, day-of-year sequence.
			_orderedYearColumn = new OrderedYearColumn(calendarName, columnIdPrefix, 255);
			_dayOfYearColumn = new DayOfYearColumn(calendarName, columnIdPrefix);
		}

		public override IOrderedColumn LevelColumn
		{
			get { return _orderedYearColumn; }
		}

		public override IEnumerable<IColumn> Columns
		{
			get
			{
				yield return _orderedYearColumn.Column;
				yield return _orderedYearColumn.OrderColumn();
				yield return _dayOfYearColumn.Column;
			}
		}

		public override void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone timeZone)
		{
			// If the caption formatter is a ConventionalDateCaptionFormatter that wraps this same
			// date formatter, the caption can read "2023/24" while the order cell holds 2024, the
			// date formatter's year.
			row[tableSchema.Ordinal(_orderedYearColumn.ColumnId)] = DateCaptionFormatter.GetYear(date, Culture);
			row[tableSchema.Ordinal(_orderedYearColumn.OrderColumnId())] = DateFormatter.GetYear(date);
			// The id here comes from a new DayOfYearColumn built from the base class's
			// CalendarName and ColumnIdPrefix. The value is the date formatter's day of year.
			row[tableSchema.Ordinal(new DayOfYearColumn(CalendarName, ColumnIdPrefix).ColumnId)] = DateFormatter.GetDayOfYear(date);
		}
	}
}
