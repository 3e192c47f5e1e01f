namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
/// Provides context for failure reasons regarding sql exceptions.
/// </summary>
public sealed record SqlClientFailureContext(string PipelineName, int ErrorNumber, string ErrorMessage) : PipelineNameFailureContext(PipelineName);
