/*
 * Stored form of a script-to-pipeline link: the pipeline's reference state plus whether the script
 * modifies it.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Processing.Scripts;

public interface IProcessScriptPipelineReferenceState
{
    bool ScriptModifiesPipeline { get; }
    IPipelineReferenceState Pipeline { get; }
}
