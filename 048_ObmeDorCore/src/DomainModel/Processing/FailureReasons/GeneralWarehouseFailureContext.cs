using GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
///     Represents the failure context for general warehouse issues.
/// </summary>
/// <param name="PipelineName">The name of the pipeline involved in the failure.</param>
public sealed record GeneralWarehouseFailureContext(string PipelineName) : 
    PipelineNameFailureContext(PipelineName);
