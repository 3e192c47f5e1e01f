/*
 * For each culture, writes a title-cased date caption and a day-of-week caption, using the date
 * and week patterns given at construction. Columns and Populate must stay in step: Populate finds
 * each cell by the id of a freshly built column of the same type and culture that Columns
 * declared.
 */
using System.Collections.Generic;
using System.Globalization;
using NodaTime;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.Date.Columns.CaptionedColumns;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;

namespace ObmeDor.Core.Date.Captions.Populators
{
	public class CommonCaptionPopulator : CaptionColumnPopulator
	{
		private string _dateFormat;
		private string _weekFormat;

		public CommonCaptionPopulator(string dateFormat, string weekFormat, IEnumerable<CultureInfo> languages, int maxLength)
			: base(languages, maxLength)
		{
			_dateFormat = dateFormat;
			_weekFormat = weekFormat;
		}

		public override IEnumerable<IColumn> Columns
		{
			get
			{
				foreach (var culture in Cultures)
				{
					yield return new CaptionedDateColumn().CaptionColumn(culture, MaxLength);
					yield return new CaptionedDayOfWeekColumn().CaptionColumn(culture, MaxLength);
				}
			}
		}

		public override void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone timeZone)
		{
			foreach (var culture in Cultures)
			{
				var colId = new CaptionedDateColumn().CaptionColumnId(culture);
				// The pattern goes to NodaTime's LocalDate formatting with the culture.
				// TextInfo.ToTitleCase then capitalizes each word, so a lowercase month or weekday
				// name starts with a capital.
				row[tableSchema.Ordinal(colId)] = culture.TextInfo.ToTitleCase(date.ToString(_dateFormat, culture));
				var colId2 = new CaptionedDayOfWeekColumn().CaptionColumnId(culture);
				row[tableSchema.Ordinal(colId2)] = culture.TextInfo.ToTitleCase(date.ToString(_weekFormat, culture));
			}
		}
	}
}
