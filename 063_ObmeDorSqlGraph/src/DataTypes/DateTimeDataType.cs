/*
 * Describes a datetime type held as DateTime that may carry a time zone id, with null meaning no
 * zone. Equality, hashing and the display name all depend on that zone id. Merging two datetime
 * types keeps the zone only when both share it, and otherwise yields a zone-less type.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Text;

namespace ObmeDor.SqlGraph.DataTypes
{
  public class DateTimeDataType : DataType
  {
    public const string Iso8601Format = "yyyy-MM-ddTHH:mm:ss.fff";

    /// <summary>
    /// Built from TimeZoneInfo.Utc.Id, so it compares equal to any other instance made from that
    /// same id.
    /// </summary>
    public static readonly DateTimeDataType Utc = new DateTimeDataType(TimeZoneInfo.Utc.Id);

    public DateTimeDataType()
    {
    }

    public DateTimeDataType(string timeZoneId)
    {
      TimeZoneId = timeZoneId;
    }

    protected override bool DataTypeParameterEquals(DataType other)
    {
      // The cast is unchecked, so a non-DateTimeDataType argument throws InvalidCastException. Two
      // null zone ids compare equal.
      return TimeZoneId == ((DateTimeDataType) other).TimeZoneId;
    }

    public override int GetHashCode()
    {
      // A null zone id hashes to 0, which keeps the hash consistent with the null-equals-null rule
      // above.
      return TimeZoneId?.GetHashCode() ?? 0;
    }

    public override Type SystemType
    {
      get { return typeof(DateTime); }
    }

    public override bool RequiresCollation()
    {
      return false;
    }

    protected override DataType MergeWithSameType(DataType otherType)
    {
      var converted = otherType as DateTimeDataType;

      // A merge partner that is not a DateTimeDataType is refused with the conversion exception.
      if (converted == null)
      {
        throw new IncompatibleDataTypeConversionException("Can not find a compatible datatype for {0} and {1}"
          .FormatWithSafe(GetType(), otherType.GetType()));
      }

      // For example, merging a UTC type with a type that has another zone id returns new
      // DateTimeDataType(), whose TimeZoneId is null.
      if (TimeZoneId != converted.TimeZoneId)
      {
        return new DateTimeDataType();
      }

      return this;
    }

    protected override IEnumerable<DataType> CompatibleDataTypes()
    {
      // The compatible datetime type keeps this instance's zone id, which may be null.
      yield return new DateTimeDataType(TimeZoneId);

      const int length = 35;
      yield return new StringDataType(length);
    }

    public override string FriendlyName
    {
      // With a zone id, the id is formatted into the localized DateTimeWithTimeZone text; without
      // one, the plain DateTime text is used.
      get { return TimeZoneId != null ? DataTypeNames.DateTimeWithTimeZone.FormatWith(TimeZoneId) : DataTypeNames.DateTime; }
    }

    public string TimeZoneId { get; }
  }
}
