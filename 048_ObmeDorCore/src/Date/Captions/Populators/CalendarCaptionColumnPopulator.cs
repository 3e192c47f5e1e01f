/*
 * Abstract caption populator that adds a column name prefix and a column id prefix. Derived
 * populators pass these to each caption column they build, in both Columns and Populate.
 */
using System.Collections.Generic;
using System.Globalization;

namespace ObmeDor.Core.Date.Captions.Populators
{
	public abstract class CalendarCaptionColumnPopulator : CaptionColumnPopulator
	{
		protected CalendarCaptionColumnPopulator(string columnNamePrefix, string columnIdPrefix, IEnumerable<CultureInfo> cultures, int maxLength)
			: base(cultures, maxLength)
		{
			ColumnNamePrefix = columnNamePrefix;
			ColumnIdPrefix = columnIdPrefix;
		}

		protected string ColumnNamePrefix { get; set; }
		protected string ColumnIdPrefix { get; set; }
	}
}
