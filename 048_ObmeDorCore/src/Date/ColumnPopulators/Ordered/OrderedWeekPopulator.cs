/*
 * Fills one calendar's week level: a week caption with the year and a week-of-year caption, each
 * with an order column beside it. Captions use the one culture given at construction. Order values
 * come from the date formatter. LevelColumn reports the week column as the level.
 */
using System.Collections.Generic;
using System.Globalization;
using NodaTime;
using ObmeDor.Core.Date.Captions.Formatters;
using ObmeDor.Core.Date.Columns.OrderedColumns;
using ObmeDor.Core.Date.DateFormatters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
namespace ObmeDor.Core.Date.ColumnPopulators.Ordered
{
	public class OrderedWeekPopulator : OrderedColumnPopulator
	{
		readonly OrderedWeekColumn _orderedWeekColumn;
		readonly OrderedWeekOfYearColumn _orderedWeekOfYearColumn;

		public OrderedWeekPopulator(string calendarName, string columnIdPrefix, IConventionalDateFormatter dateFormatter, IConventionalDateCaptionFormatter dateCaptionFormatter, CultureInfo culture)
			: base(calendarName, columnIdPrefix, dateFormatter, dateCaptionFormatter, culture)
		{
			// These column objects are created once and shared by Columns, LevelColumn and
			// Populate, which keeps the declared ids and the written ids identical.
			_orderedWeekColumn = new OrderedWeekColumn(calendarName, columnIdPrefix, 255);
			_orderedWeekOfYearColumn = new OrderedWeekOfYearColumn(calendarName, columnIdPrefix, 255);
		}

		public override IOrderedColumn LevelColumn
		{
			get { return _orderedWeekColumn; }
		}

		public override IEnumerable<IColumn> Columns
		{
			get
			{
				yield return _orderedWeekColumn.Column;
				yield return _orderedWeekColumn.OrderColumn();
				yield return _orderedWeekOfYearColumn.Column;
				yield return _orderedWeekOfYearColumn.OrderColumn();
			}
		}

		public override void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone timeZone)
		{
			// Each caption cell is followed by its order cell. The caption is text for display,
			// while the order cell takes the date formatter's value for the same week.
			row[tableSchema.Ordinal(_orderedWeekColumn.ColumnId)] = DateCaptionFormatter.GetWeek(date, Culture);
			row[tableSchema.Ordinal(_orderedWeekColumn.OrderColumnId())] = DateFormatter.GetWeek(date);
			row[tableSchema.Ordinal(_orderedWeekOfYearColumn.ColumnId)] = DateCaptionFormatter.GetWeekOfYear(date, Culture);
			row[tableSchema.Ordinal(_orderedWeekOfYearColumn.OrderColumnId())] = DateFormatter.GetWeekOfYear(date);
		}
	}
}
