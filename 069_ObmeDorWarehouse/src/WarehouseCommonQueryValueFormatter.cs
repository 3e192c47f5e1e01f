/*
 * Turns a CLR value into a SQL literal string for a given SqlDataType, choosing a formatter for
 * each type category through SqlDataType.Match. A null value becomes NULL before the type is
 * considered. The date, datetime, binary and boolean formatters cast the value directly, so a
 * value of the wrong CLR type throws InvalidCastException. String quoting is the one virtual step,
 * so derived formatters can change it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Text;

namespace ObmeDor.Warehouse
{
    public class WarehouseCommonQueryValueFormatter : IWarehouseQueryValueFormatter
    {
        public string FormatValue(SqlDataType dataType, object? value)
        {
            if (value == null)
            {
                return "NULL";
            }

            return dataType.Match(integerDataType: _ => FormatIntegerValue(value),
                stringDataType: _ => FormatStringValue(value),
                dateTimeDataType: _ => FormatDateTimeValue(value),
                numericDataType: _ => FormatNumericValue(value),
                binaryDataType: _ => FormatBinaryValue(value),
                booleanDataType: _ => FormatBooleanValue(value),
                dateDataType: _ => FormatDateValue(value));
        }

        private static string FormatIntegerValue(object value)
        {
            return value.ToString();
        }

        private string FormatStringValue(object value)
        {
            return FormatString(value.ToString());
        }

        private static string FormatDateTimeValue(object value)
        {
            return FormatDateTime((DateTime) value);
        }
        
        private static string FormatDateValue(object value)
        {
            return FormatDate((DateTime) value);
        }

        private static string FormatNumericValue(object value)
        {
            // Invariant culture keeps '.' as the decimal separator, e.g. 1.5 stays "1.5" whatever
            // the current culture.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static string FormatBinaryValue(object value)
        {
            return FormatBinary((byte[]) value);
        }

        private static string FormatBooleanValue(object value)
        {
            // Booleans become bit literals, e.g. true gives "1" and false gives "0".
            if (!(bool) value)
            {
                return "0";
            }

            return "1";
        }

        private static string FormatBinary(IEnumerable<byte> value)
        {
            // Each byte becomes two lowercase hex digits, padded with a leading zero where needed.
            // For example, bytes 10 and 255 give "0x0aff".
            return "0x" + value.Select(b => Convert.ToString(b, 16).PadLeft(2, '0')).Join(string.Empty);
        }

        private static string FormatDateTime(DateTime value)
        {
            // The value is quoted, with a T separator and millisecond precision; finer fractions
            // of a second are dropped.
            return "'" + value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
        }
        
        private static string FormatDate(DateTime value)
        {
            // Date values must fall exactly at midnight; any time part throws
            // DateTimeIsNotWholeDayException rather than being truncated. The output then still
            // carries the 00:00:00.000 time.
            if (value.TimeOfDay != TimeSpan.Zero)
            {
                throw new DateTimeIsNotWholeDayException();
            }
            
            return FormatDateTime(value);
        }

        protected virtual string FormatString(string value)
        {
            // Wraps the text in single quotes after applying EscapeByDoubling to the quote
            // character.
            return "'" + value.EscapeByDoubling("'") + "'";
        }
    }
}
