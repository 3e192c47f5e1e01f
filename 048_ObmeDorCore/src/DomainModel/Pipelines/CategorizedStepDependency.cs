#nullable enable
using System.Collections.Immutable;


namespace ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// Immutable pairing of a step dependency's category with the pipeline it refers to.
/// </summary>
public record CategorizedStepDependency(
    StepDependencyType DependencyType,
    IPipelineReferenceState Pipeline
){
}
