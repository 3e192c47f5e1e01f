namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
/// Provides context for <see cref="NullValueInNonNullColumnFailureReason"/>.
/// </summary>
public sealed record NullValueInNonNullColumnFailureContext(string ColumnName, string PipelineName) : PipelineNameFailureContext(PipelineName);
