using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.Source;


namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
/// Contextual information about an <see cref="InvalidWarehouseCredentialsFailureReason"/>.
/// </summary>
/// <param name="PipelineName">Name of the pipeline whose warehouse credentials were rejected.</param>
public sealed record InvalidWarehouseCredentialsContext( string PipelineName )
: PipelineNameFailureContext(PipelineName)
{}
