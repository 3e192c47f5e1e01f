/*
 * Turns one value into CSV text based on its SQL data type. A null or DBNull value becomes the
 * format's null marker. Any other value goes to one of seven formatters, chosen by the data type's
 * Match. String handling is left to subclasses through FormatString, while date and date-time
 * values share one invariant pattern with milliseconds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Text;

namespace ObmeDor.Core.Relational;

public abstract class CsvValueFormatter : ICsvValueFormatter
{
    protected readonly ICsvFormat CsvFormat;

    protected CsvValueFormatter(ICsvFormat csvFormat)
    {
        CsvFormat = csvFormat;
    }

    public string FormatValue(SqlDataType dataType, object value)
    {
        if (value.IsDbNullOrNull())
        {
            return CsvFormat.NullValue;
        }

        // The lambda's position picks its formatter, so this order must follow Match's parameter
        // order: integer, string, date-time, numeric, binary, boolean, date.
        return dataType.Match(
            _ => FormatIntegerValue(value),
            _ => FormatStringValue(value),
            _ => FormatDateTimeValue(value),
            _ => FormatNumericValue(value),
            _ => FormatBinaryValue(value),
            _ => FormatBooleanValue(value),
            _ => FormatDateValue(value));
    }
        
    private static string FormatIntegerValue(object value) => value.ToString()!;
    private string FormatStringValue(object value) => FormatString(value.ToString()!);
    private static string FormatDateTimeValue(object value) => FormatDateTime((DateTime) value);
    private static string FormatDateValue(object value) => FormatDate((DateTime)value);
    /// <summary>
    /// Invariant culture keeps '.' as the decimal separator whatever the current culture, so 1.5 is
    /// written as "1.5".
    /// </summary>
    private static string FormatNumericValue(object value) => Convert.ToString(value, CultureInfo.InvariantCulture)!;
    private static string FormatBinaryValue(object value) => FormatBinary((byte[])value);
    /// <summary>
    /// Boolean.ToString yields "True" or "False".
    /// </summary>
    private static string FormatBooleanValue(object value) => value.ToString()!;
        
    protected abstract string FormatString(string value);
        
    /// <summary>
    /// Each byte becomes two lowercase hex digits, so bytes 0x0A and 0xFF give "0x0aff", and an
    /// empty array gives "0x".
    /// </summary>
    private static string FormatBinary(IEnumerable<byte> value) =>
        "0x" + value.Select(b => Convert.ToString(b, 16).PadLeft(2, '0')).Join(string.Empty);

    private static string FormatDate(DateTime value)
    {
        // A date value must be exactly midnight, and any time part throws instead of being
        // dropped. A valid date is still written with "T00:00:00.000".
        if (value.TimeOfDay != TimeSpan.Zero)
        {
            throw new DateTimeIsNotWholeDayException();
        }

        return FormatDateTime(value);
    }

    private static string FormatDateTime(DateTime value) =>
        value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
}
