/*
 * Supplies format strings for date, month and year keys of date dimension members.
 */
namespace Pelvazo.Olap.Query
{
	public interface IDateDimensionKeyFormatProvider
	{
		string LegacyDateFormat { get; }

		string TabularDateFormat { get; }

		string DateTypedKeyFormat { get;  }

		string MonthFormat { get;  }

		string YearFormat { get;  }
	}
}
