/*
 * For each culture, fills one year caption column whose text comes from the caption formatter's
 * year, shaped by its naming convention.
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
	public class YearCaptionPopulator : ConventionalCaptionColumnPopulator
	{
		public YearCaptionPopulator(IConventionalDateCaptionFormatter formatter, string columnNamePrefix, string columnIdPrefix, IEnumerable<CultureInfo> cultures, int maxLength)
			: base(formatter, columnNamePrefix, columnIdPrefix, cultures, maxLength)
		{
		}

		public override IEnumerable<IColumn> Columns
		{
			get
			{
				foreach (var culture in Cultures)
				{
					// A year has only one caption column for each culture; there is no separate
					// of-year variant.
					yield return new CaptionedYearColumn(ColumnNamePrefix, ColumnIdPrefix).CaptionColumn(culture, MaxLength);
				}
			}
		}

		public override void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone timeZone)
		{
			foreach (var culture in Cultures)
			{
				var colId = new CaptionedYearColumn(ColumnNamePrefix, ColumnIdPrefix).CaptionColumnId(culture);
				// With ConventionalDateCaptionFormatter, end year 2024 with a distinct start year
				// gives "2024", "2023" or "2023/24" for EndYear, StartYear or
				// StartYearSlashEndYear.
				row[tableSchema.Ordinal(colId)] = Formatter.GetYear(date, culture);
			}
		}
	}
}
