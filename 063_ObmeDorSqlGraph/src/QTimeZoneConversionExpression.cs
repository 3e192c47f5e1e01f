using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.SqlGraph;

/// <summary>
/// A date-time converted from one time zone to another; the ids are the time zones' own ids.
/// </summary>
public class QTimeZoneConversionExpression : IExpression
{
    public QTimeZoneConversionExpression(IExpression dateTimeExpression, string sourceTimeZoneId, string destinationTimeZoneId)
    {
        DateTimeExpression = dateTimeExpression;
        SourceTimeZoneId = sourceTimeZoneId;
        DestinationTimeZoneId = destinationTimeZoneId;
    }

    public IExpression DateTimeExpression { get; }

    public string SourceTimeZoneId { get; }

    public string DestinationTimeZoneId { get; }

    public SqlDataType DataType => new SqlDateTimeDataType(DestinationTimeZoneId);

    public string GenerateSql(IQuerySqlGenerator generator) => generator.GenerateSql(this);
}

/// <summary>
/// The first of its expressions that is not NULL.
/// </summary>
public class QCoalesce : IExpression
{
    public QCoalesce(IEnumerable<IExpression> columns)
    {
        Columns = columns.ToList();
    }

    public IReadOnlyList<IExpression> Columns { get; }

    public SqlDataType DataType => Columns.Select(c => c.DataType).Aggregate((common, next) =>
        common == null || next == null ? common ?? next : common.GetCommonDataType(next));

    public string GenerateSql(IQuerySqlGenerator generator) => generator.GenerateSql(this);
}
