namespace ObmeDor.UI.Backup;

/// <summary>
/// One published pipeline's history table, as the backup service lists it: the model and pipeline
/// it belongs to (the ids ExportHistoryTable takes) and where it is in the warehouse.
/// </summary>
public record HistoryTableInfo(Guid ModelResourceId, Guid PipelineId, string DatabaseName, string TableName);
