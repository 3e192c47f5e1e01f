/*
 * Maps a source value to a result by calling whichever of eleven caller-supplied functions matches
 * its runtime type. The value kinds covered are string, date-time, boolean, date, double, float,
 * Guid, bytes, decimal, long and integer. Only the chosen function runs during the call; the
 * others are not invoked.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.DataSource.Filter;

public static class SourceValueExtensions
{
    /// <summary>
    /// Arms are tested in the listed order, and the first type match wins. A null value, or an
    /// ISourceValue type without an arm, reaches the discard and throws ArgumentOutOfRangeException
    /// naming the parameter. Adding a value kind therefore needs both a new parameter and a new arm
    /// here.
    /// </summary>
    [Pure]
    public static T Match<T>(this ISourceValue value,
                             [InstantHandle] Func<StringSourceValue, T> @string,
                             [InstantHandle] Func<DateTimeSourceValue, T> dateTime,
                             [InstantHandle] Func<BooleanSourceValue, T> boolean,
                             [InstantHandle] Func<DateSourceValue, T> date,
                             [InstantHandle] Func<DoubleSourceValue, T> @double,
                             [InstantHandle] Func<FloatSourceValue, T> @float,
                             [InstantHandle] Func<GuidSourceValue, T> guid,
                             [InstantHandle] Func<BytesSourceValue, T> bytes,
                             [InstantHandle] Func<DecimalSourceValue, T> @decimal,
                             [InstantHandle] Func<LongSourceValue, T> @long,
                             [InstantHandle] Func<IntegerSourceValue, T> integer)
        => value switch
           {
               StringSourceValue stringValue      => @string(stringValue),
               DateTimeSourceValue dateTimeValue  => dateTime(dateTimeValue),
               BooleanSourceValue booleanValue    => boolean(booleanValue),
               DateSourceValue dateValue          => date(dateValue),
               DoubleSourceValue doubleValue      => @double(doubleValue),
               FloatSourceValue floatValue        => @float(floatValue),
               GuidSourceValue guidValue          => guid(guidValue),
               BytesSourceValue bytesValue        => bytes(bytesValue),
               DecimalSourceValue decimalValue    => @decimal(decimalValue),
               LongSourceValue longValue          => @long(longValue),
               IntegerSourceValue integerValue    => integer(integerValue),
               _                                  => throw new ArgumentOutOfRangeException(nameof(value))
           };
}
