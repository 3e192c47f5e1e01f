/*
 * Pairs a warehouse timestamp value with a pipeline setting summary.
 */
using ObmeDor.Core.Warehouse;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.IncrementalLoad;

public record WarehouseTimestampEntry(WarehouseTimeStamp TimestampValue, PipelineSettingSummary PipelineSettingSummary);
