/*
 * Builds an IModelRole from an IModelRoleResource, using the supplied pipeline reference factory.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.Resources.DomainReferences
{
    public interface IModelRoleHydrater
    {
        IModelRole Hydrate(IModelRoleResource resource, IPipelineReferenceFactory pipelineReferenceFactory);
    }
}
