/*
 * Relational date-time column type with an optional time zone id; when the id is set, the display
 * name fills it into the shared with-time-zone name.
 */
#nullable enable
using System;
using ObmeDor.Core.Persistence;
using Pelvazo.Text;

namespace ObmeDor.Core.Relational;

public record DateTimeDataType(string? TimeZoneId = null) : DataType
{
	public static readonly DateTimeDataType Utc = new(TimeZoneInfo.Utc.Id);

	public                 string? TimeZoneId                  { get; init; } = TimeZoneId;
	/// <summary>
	/// Millisecond precision, with no zone offset in the text.
	/// </summary>
	public const           string  Iso8601Format               = "yyyy-MM-ddTHH:mm:ss.fff";


	public override string FriendlyName => TimeZoneId != null
		? DataTypeNames.DateTimeWithTimeZone.FormatWith(TimeZoneId)
		: DataTypeNames.DateTime;
}
