using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.UI.Helper.Dependencies;

/// <summary>
/// A union step of a surviving pipeline that takes rows from a pipeline being deleted.
/// </summary>
public record DependentUnionStep(IUnionStep Step, IPipeline PipelineDependency);
