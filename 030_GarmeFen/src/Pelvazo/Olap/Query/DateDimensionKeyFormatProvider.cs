/*
 * Supplies the date formats used to build date-dimension keys. Only the legacy format can be
 * configured per cube; the others are fixed constants.
 */
using NodaTime;
using Pelvazo.Text;

namespace Pelvazo.Olap.Query
{
    public class DateDimensionKeyFormatProvider : IDateDimensionKeyFormatProvider
    {
        private const string DefaultLegacyDateFormat = "yyyy-MM-ddT00:00:00";
        private const string DefaultTabularDateFormat = "dd MMM yyyy";
        private const string DefaultDateTypedKeyFormat = "yyyy-MM-ddT00:00:00";
        private const string DefaultMonthFormat = "yyyyMM";
        private const string DefaultYearFormat = "yyyy";

		private Pelvazo.Query.Connections.IConfiguredCube _ConfiguredCube;

		public DateDimensionKeyFormatProvider(Pelvazo.Query.Connections.IConfiguredCube configuredCube)
		{
			_ConfiguredCube = configuredCube;
		}

		/// <summary>
		/// Uses the cube's configured key format unless NullIfEmpty turns it into null, and then
		/// falls back to the legacy default.
		/// </summary>
		public string LegacyDateFormat => _ConfiguredCube.DateDimensionKeyFormat.NullIfEmpty() ?? DefaultLegacyDateFormat;
		public string TabularDateFormat => DefaultTabularDateFormat;
		public string DateTypedKeyFormat => DefaultDateTypedKeyFormat;
		public string MonthFormat => DefaultMonthFormat;
		/// <summary>
		/// For example, the year format renders only the four-digit year, and the month format
		/// follows it with a two-digit month and no separator.
		/// </summary>
		public string YearFormat => DefaultYearFormat;
	}
}
