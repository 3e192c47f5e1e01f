/*
 * Turns stored pipeline-reference state into a live reference bound to the caller's factory;
 * registered as one shared instance and holds no state.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Processing.Scripts
{
    [SingleInstance(As = new[] { typeof(IProcessScriptPipelineReferenceHydrater) })]
    public class ProcessScriptPipelineReferenceHydrater : IProcessScriptPipelineReferenceHydrater
    {
        public IProcessScriptPipelineReference Hydrate(IProcessScriptPipelineReferenceState state, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            return new ProcessScriptPipelineReference(state, pipelineReferenceFactory);
        }
    }
}
