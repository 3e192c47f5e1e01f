/*
 * Converts timestamp values to and from strings according to the column DataType. NotNullIfNotNull
 * annotates that a non-null input gives a non-null result.
 */
using System.Diagnostics.CodeAnalysis;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface ITimestampValueConverter
    {
        [return: NotNullIfNotNull("value")]
        object ConvertStringToTimestampValue(DataType dataType, string value);

        [return: NotNullIfNotNull("value")]
        string ConvertTimestampValueToString(DataType dataType, object value);
    }
}
