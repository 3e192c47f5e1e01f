namespace ObmeDor.SqlGraph.DataTypes;

/// <summary>
/// Date-time type, in the time zone named by <see cref="TimeZoneId"/> or in none when it is null.
/// </summary>
public record SqlDateTimeDataType(string TimeZoneId) : SqlDataType
{
    public SqlDateTimeDataType() : this((string)null)
    {
    }

    public static SqlDateTimeDataType Utc { get; } = new SqlDateTimeDataType(TimeZoneInfo.Utc.Id);
}
