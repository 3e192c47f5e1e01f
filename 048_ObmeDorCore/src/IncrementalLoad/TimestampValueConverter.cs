/*
 * Converts incremental-load timestamp values between their stored string form and typed values,
 * choosing the conversion by the column's data type. Integers, decimals and booleans are parsed
 * and formatted with the invariant culture, binaries use a 0x-prefixed hex string, and date and
 * date-time values go through the injected date-time converter. Null passes through unchanged in
 * the guarded cases. Picklist types throw in both directions.
 */
using System;
using System.Globalization;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.IncrementalLoad
{
  [SingleInstance(As = new[] { typeof(ITimestampValueConverter) })]
  public class TimestampValueConverter : ITimestampValueConverter
  {
    public TimestampValueConverter(IDateTimeTimestampValueConverter dateTimeTimestampValueConverter)
    {
      _dateTimeTimestampValueConverter = dateTimeTimestampValueConverter;
    }

    public object ConvertStringToTimestampValue(DataType dataType, string value)
    {
      // The integer, numeric and boolean cases name object as the output type, so their boxed
      // results meet the guard's class constraint. The binary case can infer byte[] as the output
      // type.
      return dataType.Match<object>(integerDataType => ConvertWithNullGuard<string, object>(value, v => long.Parse(v, CultureInfo.InvariantCulture)),
                                    stringDataType => value,
                                    dateTimeDataType => ConvertStringToDateTime(value),
                                    numericDataType => ConvertWithNullGuard<string, object>(value, v => decimal.Parse(v, CultureInfo.InvariantCulture)),
                                    binaryDataType => ConvertWithNullGuard(value, HexStringToByteArray),
                                    booleanDataType => ConvertWithNullGuard<string, object>(value, v => bool.Parse(v)),
                                    dateDataType => ConvertStringToDateTime(value),
                                    picklistDataType => { throw new PicklistNotSupportedAsTimestampException(); });
    }

    // bool.ToString gives True or False, which bool.Parse reads back. Numerics are formatted with
    // the invariant culture, so the decimal separator matches the invariant parsing above.
    public string ConvertTimestampValueToString(DataType dataType, object value)
    {
      return dataType.Match<string>(integerDataType => ConvertWithNullGuard(value, v => v.ToString()),
                                    stringDataType => value as string,
                                    dateTimeDataType => ConvertDateTimeToString(value),
                                    numericDataType => ConvertWithNullGuard(value, v => Convert.ToString(v, CultureInfo.InvariantCulture)),
                                    binaryDataType => ConvertWithNullGuard(value, ByteArrayToHexString),
                                    booleanDataType => ConvertWithNullGuard(value, v => v.ToString()),
                                    dateDataType => ConvertDateTimeToString(value),
                                    picklistDataType => { throw new PicklistNotSupportedAsTimestampException(); });
    }

    private object ConvertStringToDateTime(string value)
    {
      return _dateTimeTimestampValueConverter.ToDomainValue(value);
    }

    private string ConvertDateTimeToString(object value)
    {
      if(value == null)
        return null;

      // A value that is neither a DateTime nor in the expected text format reaches the serializer
      // as null.
      var asDateTime = TryConvertToDateTime(value);
      return _dateTimeTimestampValueConverter.ToSerializedValue(asDateTime);
    }

    private static DateTime? TryConvertToDateTime(object value)
    {
      if(value is DateTime)
        return (DateTime)value;

      // The text must match exactly, with a T separator and three fractional-second digits.
      if(DateTime.TryParseExact(value.ToString(), "yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var asDateTime))
        return asDateTime;

      return null;
    }

    private static string ByteArrayToHexString(object value)
    {
      var bytes = (byte[])value;

      // The cast throws if the value is not a byte array. An empty array serializes as null rather
      // than as a bare 0x.
      if(bytes.None())
        return null;

      // Each byte becomes two lowercase hex digits, padded with a leading zero, so the bytes 10
      // and 255 give 0x0aff.
      return "0x" + bytes.Select(b => Convert.ToString(b, 16).PadLeft(2, '0')).Join(string.Empty);
    }

    private static byte[] HexStringToByteArray(string hexString)
    {
      // The 0x prefix has an even length, so this check also catches an odd number of digits after
      // the prefix.
      if(hexString.Length % 2 == 1)
      {
        throw new ArgumentException("hexString cannot have an odd number of digits");
      }

      // The prefix is matched case-insensitively, so 0X is accepted.
      if(!hexString.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
      {
        throw new ArgumentException("hexString must start with \"0x\"");
      }

      hexString = hexString.Substring(2);
      // There is one byte for every two digits, so 0x0aff leaves four digits and gives a 2-byte
      // array.
      var arr = new byte[hexString.Length >> 1];

      for(int i = 0; i < arr.Length; ++i)
      {
        // The even-indexed digit supplies the high nibble (shifted left by 4) and the next digit
        // supplies the low nibble, so 0a gives 0*16+10 = 10.
        arr[i] = (byte)((GetHexVal(hexString[i << 1]) << 4) + (GetHexVal(hexString[(i << 1) + 1])));
      }

      return arr;
    }

    private static int GetHexVal(char hex)
    {
      var val = (int)hex;
      // Works by character code. Codes below 58 (digits) subtract 48, codes below 97 (uppercase)
      // subtract 55, and others (lowercase) subtract 87, so both 'A' (65) and 'a' (97) give 10.
      return val - (val < 58 ? 48 : (val < 97 ? 55 : 87));
    }

    // When the input is null, func is not called and null is returned. Both type parameters must
    // be reference types so that null is a valid result.
    private static TOut ConvertWithNullGuard<TIn, TOut>(TIn value, Func<TIn, TOut> func) where TIn : class where TOut : class
    {
      return value != null ? func.Invoke(value) : null;
    }

    private readonly IDateTimeTimestampValueConverter _dateTimeTimestampValueConverter;
  }
}
