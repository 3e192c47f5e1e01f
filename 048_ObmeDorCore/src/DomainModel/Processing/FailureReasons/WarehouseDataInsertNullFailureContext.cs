namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
/// Provides context for <see cref="WarehouseDataInsertNullFailureReason"/>.
/// </summary>
public sealed record WarehouseDataInsertNullFailureContext(string ColumnName, string PipelineName) : PipelineNameFailureContext(PipelineName);
