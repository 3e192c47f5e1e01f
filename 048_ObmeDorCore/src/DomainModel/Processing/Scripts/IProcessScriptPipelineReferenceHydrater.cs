/*
 * Builds a script-to-pipeline reference from its stored state, with the supplied pipeline
 * reference factory.
 */
namespace ObmeDor.Core.DomainModel.Processing.Scripts;

public interface IProcessScriptPipelineReferenceHydrater
{
    IProcessScriptPipelineReference Hydrate(
        IProcessScriptPipelineReferenceState state,
        IPipelineReferenceFactory pipelineReferenceFactory);
}
