/*
 * For each culture, fills a semester caption that carries the year and a bare semester-of-year
 * caption. Both come from the caption formatter.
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
	public class SemesterCaptionPopulator : ConventionalCaptionColumnPopulator
	{
		public SemesterCaptionPopulator(IConventionalDateCaptionFormatter formatter, string columnNamePrefix,
			string columnIdPrefix,
			IEnumerable<CultureInfo> cultures, int maxLength)
			: base(formatter, columnNamePrefix, columnIdPrefix, cultures, maxLength)
		{
		}

		public override IEnumerable<IColumn> Columns
		{
			get
			{
				foreach (var culture in Cultures)
				{
					// Yields the semester and semester-of-year columns in that order for each
					// culture. Populate depends on building identical column objects to find the
					// same ids.
					yield return new CaptionedSemesterColumn(ColumnNamePrefix, ColumnIdPrefix).CaptionColumn(culture,
						MaxLength);
					yield return new CaptionedSemesterOfYearColumn(ColumnNamePrefix, ColumnIdPrefix).CaptionColumn(
						culture, MaxLength);
				}
			}
		}

		public override void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date,
			DateTimeZone timeZone)
		{
			foreach (var culture in Cultures)
			{
				var colId = new CaptionedSemesterColumn(ColumnNamePrefix, ColumnIdPrefix).CaptionColumnId(culture);
				// With ConventionalDateCaptionFormatter, the short semester label is fused with
				// the number, with no space, then followed by a space and the year under the
				// naming convention. An example is the label, "2", then " 2024".
				row[tableSchema.Ordinal(colId)] = Formatter.GetSemester(date, culture);
				var colId2 = new CaptionedSemesterOfYearColumn(ColumnNamePrefix, ColumnIdPrefix).CaptionColumnId(culture);
				row[tableSchema.Ordinal(colId2)] = Formatter.GetSemesterOfYear(date, culture);
			}
		}
	}
}
