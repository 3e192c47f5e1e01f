/*
 * Builds a process script reference proxy from its state. The pipeline reference factory it is
 * given is used to create pipeline references.
 */
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel
{
    public interface IMutableProcessScriptReferenceFactory
    {
        IMutableProcessScriptReference CreateProcessScriptProxy(IMutableProcessScriptReferenceState state,
                                                                IPipelineReferenceFactory pipelineReferenceFactory);
    }
}
