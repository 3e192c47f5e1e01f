/*
 * Rebuilds a mutable process script from its mutable state, taking one factory for process script
 * references and a separate one for pipeline references.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.UI.Resources.DomainReferences
{
    public interface IProcessScriptHydrater
    {
        IMutableProcessScript Hydrate(IMutableProcessScriptState state, IMutableProcessScriptReferenceFactory processScriptReferenceFactory, IPipelineReferenceFactory pipelineReferenceFactory);
    }
}
