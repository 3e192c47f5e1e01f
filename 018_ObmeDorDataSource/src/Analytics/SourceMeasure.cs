namespace ObmeDor.DataSource.Analytics;

/// <summary>
/// A column the source suggests as a measure.
/// </summary>
public class SourceMeasure
{
    public SourceMeasure(string columnName)
    {
        ColumnName = columnName;
    }

    public string ColumnName { get; }
}
