/*
 * Record that enables or disables a measure for one named column.
 */
namespace ObmeDor.Core.Analytics;

public record MeasureAnalyticsOverrides( string ColumnName, bool Enabled );
