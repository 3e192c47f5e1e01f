/*
 * Lists four reporting design options used for pipeline summaries.
 */
namespace ObmeDor.UI.Models.Pipeline
{
    internal enum PipelineReportingDesignOption
    {
        MeasureGroupEnabled,
        CountMeasureEnabled,
        DimensionEnabled,
        LiteModeEnabled
    }
}
