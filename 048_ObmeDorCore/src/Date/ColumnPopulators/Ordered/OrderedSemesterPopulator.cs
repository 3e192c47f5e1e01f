/*
 * Fills one calendar's semester level: a semester caption with the year, a semester-of-year
 * caption, and an order column beside each one. Captions come from the caption formatter in the
 * single culture given at construction. Order values come straight from the date formatter.
 * LevelColumn exposes the semester column as this populator's level.
 */
using System.Collections.Generic;
using System.Globalization;
using NodaTime;
using Pelvazo.Attributes;
using ObmeDor.Core.Date.Captions.Formatters;
using ObmeDor.Core.Date.Columns.OrderedColumns;
using ObmeDor.Core.Date.DateFormatters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;

namespace ObmeDor.Core.Date.ColumnPopulators.Ordered
{
	public class OrderedSemesterPopulator : OrderedColumnPopulator
	{
		readonly OrderedSemesterColumn _orderedSemesterColumn;
		readonly OrderedSemesterOfYearColumn _orderedSemesterOfYearColumn;

		public OrderedSemesterPopulator([NotNullAttribute] string calendarName, [NotNullAttribute] string columnIdPrefix, [NotNullAttribute] IConventionalDateFormatter dateFormatter,
			[NotNullAttribute] IConventionalDateCaptionFormatter dateCaptionFormatter, [NotNullAttribute] CultureInfo culture)
			: base(calendarName, columnIdPrefix, dateFormatter, dateCaptionFormatter, culture)
		{
			// Both columns are built once from the calendar name and id prefix. Columns,
			// LevelColumn and Populate all reuse them, so the ids written always match the ids
			// declared.
			_orderedSemesterColumn = new OrderedSemesterColumn(calendarName, columnIdPrefix, 255);
			_orderedSemesterOfYearColumn = new OrderedSemesterOfYearColumn(calendarName, columnIdPrefix, 255);
		}

		public override IOrderedColumn LevelColumn
		{
			get { return _orderedSemesterColumn; }
		}

		public override IEnumerable<IColumn> Columns
		{
			get
			{
				yield return _orderedSemesterColumn.Column;
				yield return _orderedSemesterColumn.OrderColumn();
				yield return _orderedSemesterOfYearColumn.Column;
				yield return _orderedSemesterOfYearColumn.OrderColumn();
			}
		}

		public override void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone timeZone)
		{
			// Cells are written as caption and order pairs, in the same sequence that Columns
			// lists them: semester caption, semester order, semester-of-year caption,
			// semester-of-year order.
			row[tableSchema.Ordinal(_orderedSemesterColumn.ColumnId)] = DateCaptionFormatter.GetSemester(date, Culture);
			row[tableSchema.Ordinal(_orderedSemesterColumn.OrderColumnId())] = DateFormatter.GetSemester(date);
			row[tableSchema.Ordinal(_orderedSemesterOfYearColumn.ColumnId)] = DateCaptionFormatter.GetSemesterOfYear(date, Culture);
			row[tableSchema.Ordinal(_orderedSemesterOfYearColumn.OrderColumnId())] = DateFormatter.GetSemesterOfYear(date);
		}
	}
}
