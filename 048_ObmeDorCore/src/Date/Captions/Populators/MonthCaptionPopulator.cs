/*
 * For each culture, fills a month caption that carries the year and a month-of-year caption
 * without it. Both come from the caption formatter.
 */
using System.Collections.Generic;
using System.Globalization;
using NodaTime;
using ObmeDor.Core.Date.Captions.Formatters;
using ObmeDor.Core.Date.Columns.CaptionedColumns;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;

namespace ObmeDor.Core.Date.Captions.Populators
{
	public class MonthCaptionPopulator : ConventionalCaptionColumnPopulator
	{
		public MonthCaptionPopulator(IConventionalDateCaptionFormatter formatter, string columnNamePrefix, string columnIdPrefix, IEnumerable<CultureInfo> cultures, int maxLength)
			: base(formatter, columnNamePrefix, columnIdPrefix, cultures, maxLength)
		{
		}

		public override IEnumerable<IColumn> Columns
		{
			get
			{
				foreach (var culture in Cultures)
				{
					// Columns yields a pair for each culture, month first and then month-of-year.
					// Populate builds columns with the same prefixes and culture, so the ids it
					// looks up match the ones declared here.
					yield return new CaptionedMonthColumn(ColumnNamePrefix, ColumnIdPrefix).CaptionColumn(culture, MaxLength);
					yield return new CaptionedMonthOfYearColumn(ColumnNamePrefix, ColumnIdPrefix).CaptionColumn(culture, MaxLength);
				}
			}
		}

		public override void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone timeZone)
		{
			foreach (var culture in Cultures)
			{
				var colId = new CaptionedMonthColumn(ColumnNamePrefix, ColumnIdPrefix).CaptionColumnId(culture);
				// With ConventionalDateCaptionFormatter, this is the month caption, a space and a
				// year. Named months use the calendar year in which the month starts; numbered
				// months follow the year naming convention.
				row[tableSchema.Ordinal(colId)] = Formatter.GetMonth(date, culture);
				var colId2 = new CaptionedMonthOfYearColumn(ColumnNamePrefix, ColumnIdPrefix).CaptionColumnId(culture);
				row[tableSchema.Ordinal(colId2)] = Formatter.GetMonthOfYear(date, culture);
			}
		}
	}
}
