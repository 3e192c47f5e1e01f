namespace ObmeDor.SerializationModel;

/// <summary>Identifies the column to use for incremental loading based on the value of that column (the "last value") compared to a target.</summary>
public class STimestampIncrementalLoadSettings
{
    /// <summary>
    /// LastValueExpression gives the value that ColumnName is compared with using
    /// ComparisonOperator.
    /// </summary>
    public string? ColumnName { get; set; }

    public STimestampComparisonOperator ComparisonOperator { get; set; }

    public string? LastValueExpression { get; set; }
}
