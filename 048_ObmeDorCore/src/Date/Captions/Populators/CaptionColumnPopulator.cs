/*
 * Abstract base for populators that write caption columns for each culture. It holds the culture
 * list and the maximum caption length, and derived classes supply the columns and the per-row
 * Populate.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NodaTime;
using ObmeDor.Core.Date.ColumnPopulators;
using ObmeDor.Core.Date.DateFormatters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;

namespace ObmeDor.Core.Date.Captions.Populators
{
	public abstract class CaptionColumnPopulator : IColumnPopulator
	{
		protected readonly int MaxLength;
		protected IEnumerable<CultureInfo> Cultures { get; set; }

		protected CaptionColumnPopulator(IEnumerable<CultureInfo> cultures, int maxLength)
		{
			// ToList snapshots the cultures so that every later loop sees the same list in the
			// same order. A null sequence throws ArgumentNullException.
			Cultures = cultures.ToList();
			MaxLength = maxLength;
		}

		public abstract IEnumerable<IColumn> Columns { get; }

		public abstract void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone timeZone);
	}
}
