using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Security
{
    /// <summary>
    /// Builds schema permissions over their stored state; stored pipelines become pipeline references through the
    /// given factory.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IModelRoleSchemaPermissionsHydrater) })]
    public class ModelRoleSchemaPermissionsHydrater : IModelRoleSchemaPermissionsHydrater
    {
        public IModelRoleSchemaPermissions Hydrate(IModelRoleSchemaPermissionsState state, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            return new ModelRoleSchemaPermissions(state, pipelineReferenceFactory);
        }
    }
}
