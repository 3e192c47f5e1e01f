using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.UI.Helper.Dependencies;

/// <summary>
/// A process script's reference to a pipeline being deleted.
/// </summary>
public record DependentProcessScriptPipelineReference(IMutableProcessScript ProcessScript, IPipeline Pipeline);
