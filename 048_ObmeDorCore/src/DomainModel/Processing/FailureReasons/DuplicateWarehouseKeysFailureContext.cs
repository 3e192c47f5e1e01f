namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
///     Represents the failure context for duplicate warehouse keys.
/// </summary>
/// <param name="PipelineName">The name of the pipeline involved in the failure.</param>
/// <param name="DuplicateValue">The specific duplicate value encountered, or NULL if the value is unknown.</param>
public sealed record DuplicateWarehouseKeysFailureContext(string PipelineName, string? DuplicateValue) : 
    PipelineNameFailureContext(PipelineName);
