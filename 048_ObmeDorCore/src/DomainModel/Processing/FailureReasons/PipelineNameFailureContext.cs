using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
///     Defines a failure reason types that use a pipeline name as failure context.
/// </summary>
/// <param name="PipelineName">The name of the pipeline involved in the failure.</param>
public abstract record PipelineNameFailureContext(string PipelineName) :
    ITaskFailureContext;
