/*
 * Converts between culture-invariant text and typed source values in both directions. ConvertValue
 * picks a parser by matching the data type and wraps the result in the matching value type.
 * ToInvariantString matches on the value and writes it with invariant culture, using round-trip
 * "O" for dates and hex for bytes, so that the same parsers can read it back. The numeric parsers
 * also accept bool text as 1 or 0.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    using System;
    using System.Globalization;
    using System.Runtime.Remoting.Metadata.W3cXsd2001;
    using Autofac.AttributeExtensions;
    using ObmeDor.DataSource.DataTypes;
    using ObmeDor.DataSource.Filter;
    using Pelvazo.Primitives;

    [SingleInstance(As = new[] { typeof(IInvariantStringToSourceDataTypeConverter) })]
    public class InvariantStringToSourceDataTypeConverter : IInvariantStringToSourceDataTypeConverter
    {
        // The handlers are positional, in the data type's case order: string, date-time, date,
        // binary, boolean, guid, float, double, decimal, integer, long. Each handler ignores the
        // matched type and only parses the text.
        public ISourceValue ConvertValue(ISourceDataType dataType, string invariantValue)
        {
            return dataType.Match<ISourceValue>(_ => this.ConvertValue(invariantValue),
                                  _ => new DateTimeSourceValue(ParseDateTime(invariantValue)),
                                  _ => ParseDate(invariantValue),
                                  _ => new BytesSourceValue(ToBytes(invariantValue)),
                                  _ => new BooleanSourceValue(bool.Parse(invariantValue)),
                                  _ => new GuidSourceValue(Guid.Parse(invariantValue)),
                                  _ => new FloatSourceValue(ParseFloat(invariantValue)),
                                  _ => new DoubleSourceValue(ParseDouble(invariantValue)),
                                  _ => new DecimalSourceValue(ParseDecimal(invariantValue)),
                                  _ => new IntegerSourceValue(ParseInt(invariantValue)),
                                  _ => new LongSourceValue(ParseLong(invariantValue)));
        }

        // Strings need no parsing, so the text is wrapped unchanged; the string case of the other
        // overload delegates here.
        public StringSourceValue ConvertValue(string invariantValue)
        {
            return new(invariantValue);
        }

        // The "O" format keeps kind and fractional seconds for ParseDateTime's RoundtripKind, and
        // hex output has no 0x prefix, which ToBytes also accepts.
        public string ToInvariantString<T>(ISourceValue value)
            where T : ISourceDataType
        {
            return value.Match(@string => @string.Value,
                               dateTime => dateTime.Value.ToString("O", CultureInfo.InvariantCulture),
                               boolean => boolean.Value.ToString(CultureInfo.InvariantCulture),
                               date => date.Value.ToString("O", CultureInfo.InvariantCulture),
                               @double => @double.Value.ToString(CultureInfo.InvariantCulture),
                               @float => @float.Value.ToString(CultureInfo.InvariantCulture),
                               guid => guid.Value.ToString(null, CultureInfo.InvariantCulture),
                               bytes => new SoapHexBinary(bytes.Value).ToString(),
                               @decimal => @decimal.Value.ToString(CultureInfo.InvariantCulture),
                               @long => @long.Value.ToString(CultureInfo.InvariantCulture),
                               integer => integer.Value.ToString(CultureInfo.InvariantCulture));
        }

        // NumberStyles.Any permits signs, thousands separators, currency symbols and exponents.
        // Non-numeric text falls back to bool parsing, so "true" gives 1. Other text throws
        // bool.Parse's FormatException, and OverflowException is not caught.
        private static int ParseInt(string value)
        {
            try
            {
                return int.Parse(value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return ParseBoolToInt(value);
            }
        }

        // The default integer style rejects "42.0". The fallbacks then try bool text as 1 or 0,
        // then a decimal with no fraction. "42.0" gives 42, while "42.5" casts to 42, differs from
        // 42.5 and is rejected.
        private static long ParseLong(string value)
        {
            try
            {
                return long.Parse(value, CultureInfo.InvariantCulture);
            }
            catch (FormatException firstFormatException)
            {
                try
                {
                    return ParseBoolToInt(value);
                }
                catch (FormatException)
                {
                }

                try
                {
                    var valueDecimal = decimal.Parse(value, CultureInfo.InvariantCulture);
                    // A decimal outside the long range throws OverflowException here, and the
                    // surrounding catch does not handle it.
                    var valueLong = (long)valueDecimal;
                    if (valueLong == valueDecimal)
                    {
                        return valueLong;
                    }
                }
                catch (FormatException)
                {
                }

                // Reached only when every fallback failed; the first parse's message is kept and
                // the input is appended.
                throw new FormatException(firstFormatException.Message +
                                          " Input string was '" +
                                          value +
                                          "'");
            }
        }

        // bool.Parse ignores case and surrounding whitespace; other text throws FormatException.
        private static int ParseBoolToInt(string value)
        {
            return bool.Parse(value) ? 1 : 0;
        }

        private static float ParseFloat(string value)
        {
            try
            {
                return float.Parse(value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return ParseBoolToInt(value);
            }
        }

        private static double ParseDouble(string value)
        {
            try
            {
                return double.Parse(value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return ParseBoolToInt(value);
            }
        }

        // NumberStyles.Float, unlike the other parsers, rejects thousands separators and currency
        // symbols.
        private static decimal ParseDecimal(string value)
        {
            try
            {
                return decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                try
                {
                    return bool.Parse(value) ? Decimal.One : Decimal.Zero;
                }
                catch (FormatException)
                {
                }

                // The bare throw rethrows the original number FormatException, not the bool one.
                throw;
            }
        }

        // An optional 0x or 0X prefix is stripped first, so "0x0A" and "0A" both give one byte.
        private static byte[] ToBytes(string hex)
        {
            if (hex.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                hex = hex.Substring(2);
            }

            return SoapHexBinary.Parse(hex).Value;
        }

        private static DateSourceValue ParseDate(string value)
        {
            var dateTime = ParseDateTime(value);
            // Any nonzero time of day, even one second, throws rather than being truncated.
            if (dateTime.TimeOfDay != TimeSpan.Zero)
            {
                throw new SourceDateTimeIsNotWholeDayException();
            }

            return new DateSourceValue(dateTime);
        }

        // RoundtripKind keeps the kind written in the text: a trailing Z yields UTC, and no zone
        // yields Unspecified.
        private static DateTime ParseDateTime(string value)
        {
            return DateTime.Parse(
                value,
                CultureInfo.InvariantCulture,
                DateTimeStyles.RoundtripKind);
        }
    }
}
