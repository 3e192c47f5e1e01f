/*
 * Declares whether the measure on a given column is enabled.
 */
namespace ObmeDor.Core.Analytics
{
    public interface IMeasureAnalyticsOverrides
    {
        string ColumnName { get; }
        bool Enabled { get; }

    }
}
