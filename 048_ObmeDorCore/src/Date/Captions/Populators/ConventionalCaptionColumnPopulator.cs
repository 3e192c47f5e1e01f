/*
 * Abstract base that adds a caption formatter to the prefixed caption populator. Each derived
 * populator draws all of its caption text from the formatter passed in here.
 */
using System.Collections.Generic;
using System.Globalization;
using ObmeDor.Core.Date.Captions.Formatters;

namespace ObmeDor.Core.Date.Captions.Populators
{
	public abstract class ConventionalCaptionColumnPopulator : CalendarCaptionColumnPopulator
	{
		protected ConventionalCaptionColumnPopulator(IConventionalDateCaptionFormatter formatter, string columnNamePrefix, string columnIdPrefix, IEnumerable<CultureInfo> cultures, int maxLength)
			: base(columnNamePrefix, columnIdPrefix, cultures, maxLength)
		{
			Formatter = formatter;
		}

		protected IConventionalDateCaptionFormatter Formatter { get; set; }
	}
}
