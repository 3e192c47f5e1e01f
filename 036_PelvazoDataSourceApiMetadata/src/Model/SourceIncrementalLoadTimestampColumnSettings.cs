/*
 * Immutable, value-equal record pairing a column name with a timestamp comparison operator.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model;

public record SourceIncrementalLoadTimestampColumnSettings(
    string ColumnName,
    SourceTimestampComparisonOperator ComparisonOperator
);
