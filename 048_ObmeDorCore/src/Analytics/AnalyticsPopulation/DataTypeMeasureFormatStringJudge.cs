/*
 * Chooses a default measure format string from a column's data type. Integers get grouped digits
 * with no decimals, picklists choose through MatchKind, and every other type gets two decimals.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;


namespace ObmeDor.Core.Analytics.AnalyticsPopulation
{
    [SingleInstance]
    public class DataTypeMeasureFormatStringJudge
	{
		/// <summary>
		/// Formats 1234.56 as "1,234.56"; the group and decimal separators follow the formatting
		/// culture.
		/// </summary>
		private const string NumericFormatString = "#,#0.00";
		private const string IntegerFormatString = "#,#0";

		public string DefaultMeasureFormatString(DataType dataType)
		{
			return dataType.Match(
				integerDataType => { return IntegerFormatString;},
				stringDataType => NumericFormatString,
				dateTimeDataType => NumericFormatString,
				numericDataType => NumericFormatString,
				binaryDataType => NumericFormatString,
				booleanDataType => NumericFormatString,
				dateDataType => NumericFormatString,
                picklistDataType => picklistDataType.MatchKind(() => NumericFormatString, () => IntegerFormatString));
		}
	}
}
