/*
 * Renders a CLR value as a SQL literal for a given SQL data type, picking one formatter per kind
 * of type through the type's Match.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Text;

namespace ObmeDor.Warehouse {
    public class SqlCommonQueryValueFormatter {
        public string FormatValue<T>(T dataType, object value) where T : SqlDataType {
            // Null is handled before Match, so no formatter below ever receives null.
            if (value == null)
                return "NULL";

            return dataType.Match(
                integerDataType => FormatIntegerValue(value),
                stringDataType => FormatStringValue(value),
                dateTimeDataType => FormatDateTimeValue(value),
                numericDataType => FormatNumericValue(value),
                binaryDataType => FormatBinaryValue(value),
                booleanDataType => FormatBooleanValue(value),
                dateDataType => FormatDateValue(value)
            );
        }

        /// <summary>
        /// Integer values use the current culture's ToString; numeric values use the invariant
        /// culture, so a decimal renders as 1.5 under any culture.
        /// </summary>
        private static string FormatIntegerValue(object value) => value.ToString();

        private static string FormatStringValue(object value) => FormatString(value.ToString());

        /// <summary>
        /// The date-time, date, binary and boolean formatters cast the value directly, so a value
        /// of another CLR type throws InvalidCastException.
        /// </summary>
        private static string FormatDateTimeValue(object value) => FormatDateTime((DateTime)value);

        private static string FormatDateValue(object value) => FormatDate((DateTime)value);

        private static string FormatNumericValue(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);

        private static string FormatBinaryValue(object value) => FormatBinary((byte[])value);

        private static string FormatBooleanValue(object value) => (bool)value ? "1" : "0";

        /// <summary>
        /// Each byte becomes two lowercase hex digits, so bytes 10 and 255 give 0x0aff, and an
        /// empty array gives just 0x.
        /// </summary>
        private static string FormatBinary(IEnumerable<byte> value) => "0x" + value.Select(b => Convert.ToString(b, 16).PadLeft(2, '0')).Join(string.Empty);

        private static string FormatDateTime(DateTime value) => "'" + value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";

        private static string FormatDate(DateTime value) {
            // Only values at midnight are accepted. The literal then uses the date-time format, so
            // its time part reads 00:00:00.000.
            if (value.TimeOfDay != TimeSpan.Zero) {
                throw new DateTimeIsNotWholeDayException();
            }

            return FormatDateTime(value);
        }

        /// <summary>
        /// Embedded single quotes are doubled, so it's becomes 'it''s'.
        /// </summary>
        private static string FormatString(string value) => "'" + value.EscapeByDoubling("'") + "'";
    }
}
