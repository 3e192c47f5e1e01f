/*
 * Output column setting kinds, numbered 0 to 21 with no gaps. The exported enum name is built with
 * nameof and evaluates to "ObmeDor.UI", so it follows any rename of those namespaces.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.OutColumn
{
    [JavaScriptEnum(nameof(ObmeDor) + "." + nameof(UI))]
    public enum ColumnSettingsType
    {
        Passthrough = 0,
        Mapping = 1,
        Sql = 2,
        Union = 3,
        Aggregation = 4,
        AggregationRowCount = 5,
        AggregationPrimaryKey = 6,
        Lookup = 7,
        Calculation = 8,
        UnpivotPassThrough = 9,
        UnpivotMeasureColumn = 10,
        UnpivotPivotColumn = 11,
        HistoryTracking = 12,
        HistoryRevision = 13,
        HistoryReporting = 14,
        CommonOutputMappedColumn = 15,
        CommonOutputUnmappedColumn = 16,
        CommonOutputPassThroughColumn = 17,
        ClassificationColumn = 18,
        RestResultOutput = 19,
        ForecastingPredictionTimestampColumn = 20,
        /// <summary>
        /// ClassificationPassThrough takes the next free number, 21, instead of sitting beside
        /// ClassificationColumn, so the numbers do not follow the grouping of the kinds.
        /// </summary>
        ClassificationPassThrough = 21,
    }
}
