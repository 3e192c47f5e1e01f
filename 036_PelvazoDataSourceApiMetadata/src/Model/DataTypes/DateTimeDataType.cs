/*
 * Date-time data type with an optional time zone id. The parameterless constructor chains to the
 * other one with null, leaving TimeZoneId unset. Accept passes itself to the visitor.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model.DataTypes;

public sealed class DateTimeDataType : IDataType
{
    public DateTimeDataType(string? timeZoneId)
    {
        TimeZoneId = timeZoneId;
    }

    public DateTimeDataType() : this(null)
    {
    }

    public string? TimeZoneId { get; }

    public T Accept<T>(ISourceDataTypeVisitor<T> visitor)
    {
        return visitor.Visit(this);
    }
}
