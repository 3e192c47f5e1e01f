/*
 * Hydrated link from a script to a pipeline, keeping the state it was built from and whether the
 * script modifies that pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Processing.Scripts;

public interface IProcessScriptPipelineReference
{
    IProcessScriptPipelineReferenceState State { get; }
    bool ScriptModifiesPipeline { get; }
    IPipelineReference Pipeline { get; }
}
