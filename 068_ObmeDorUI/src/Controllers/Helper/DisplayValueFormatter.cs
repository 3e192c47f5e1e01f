/*
 * Turns a single cell value into display text chosen by the column's DataType, and is registered
 * as one shared IDisplayValueFormatter instance. FormatValue handles null first, then matches the
 * data type to one static helper per type. The helpers use the current formatting culture and cap
 * long strings. Binary data and booleans are shown as fixed localized text, not their contents.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Cultures;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Controllers.Helper
{
    [SingleInstance(As = new[] { typeof(IDisplayValueFormatter) })]
    public class DisplayValueFormatter : IDisplayValueFormatter
    {
        // Strings longer than this are cut so the result, suffix included, is exactly this many
        // characters. A 150-character value becomes its first 97 characters plus "...", while a
        // 100-character value is left unchanged.
        const int MaxStringDisplayLength = 100;
        const string TruncatedStringSuffix = "...";
        const string MediumDateMediumTimeFormat = "dd MMM yyyy HH:mm:ss";
        const string MediumDateFormat = "dd MMM yyyy";

        public string FormatValue(DataType dataType, object value)
        {
            // Null is caught before matching, so no helper ever calls ToString on a null value.
            if (value == null)
            {
                return TableValueFormatterText.Null;
            }

            return dataType.Match(
                (IntegerDataType integerDataType) => FormatIntegerValue(value), 
                (StringDataType stringDataType) => FormatStringValue(value),
                (DateTimeDataType dateTimeDataType) => FormatDateTimeValue(value),
                (NumericDataType numericDataType) => FormatNumericValue(value),
                (BinaryDataType binaryDataType) => FormatBinaryValue(value),
                (BooleanDataType booleanDataType) => FormatBooleanValue(value),
                (DateDataType dateDataType) => FormatDateValue(value),
                (PicklistDataType picklistDataType) => picklistDataType.MatchKind(() => FormatStringValue(value),
                                                                                  () => FormatIntegerValue(value)));
        }

        static string FormatIntegerValue(object value)
        {
            // Round-trips the value through long, so text that is not an integer, or that lies
            // outside the long range, makes long.Parse throw.
            return long.Parse(value.ToString(), CurrentCultures.Formatting).ToString(CurrentCultures.Formatting);
        }

        static string FormatStringValue(object value)
        {
            return TruncateIfTooLong(value.ToString());
        }

        static string TruncateIfTooLong(string value)
        {
            if (value.Length > MaxStringDisplayLength)
            {
                return value.Substring(0, MaxStringDisplayLength - TruncatedStringSuffix.Length) + TruncatedStringSuffix;
            }

            return value;
        }

        static string FormatDateTimeValue(object value)
        {
            // Only a real DateTime gets the fixed pattern; any other object is shown by its own
            // ToString.
            if (!(value is DateTime dt)) return value.ToString();

            return dt.ToString(MediumDateMediumTimeFormat, CurrentCultures.Formatting);
        }

        static string FormatNumericValue(object value)
        {
            if (value is string s) return s;

            // G29 on a decimal drops trailing zeros, so 1.500m shows as "1.5".
            return Convert.ToDecimal(value, CurrentCultures.Formatting).ToString("G29", CurrentCultures.Formatting);
        }

        static string FormatBinaryValue(object value)
        {
            return TableValueFormatterText.Binary;
        }

        static string FormatDateValue(object value)
        {
            if (!(value is DateTime dt)) return value.ToString();

            return dt.ToString(MediumDateFormat, CurrentCultures.Formatting);
        }

        static string FormatBooleanValue(object value)
        {
            // The unboxing cast throws InvalidCastException for any value that is not a bool.
            return (bool)value ? TableValueFormatterText.BooleanTrue : TableValueFormatterText.BooleanFalse;
        }
    }
}
