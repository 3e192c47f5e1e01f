using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Security;

[SingleInstance(As = [typeof(IModelRoleSchemaPermissionsHydrater)])]
public class ModelRoleSchemaPermissionsHydrater : IModelRoleSchemaPermissionsHydrater
{
    public IModelRoleSchemaPermissions Hydrate(IModelRoleSchemaPermissionsState state, IPipelineReferenceFactory pipelineReferenceFactory)
    {
        // The permissions wrap the state, so edits go to the given state.
        return new ModelRoleSchemaPermissions(state, pipelineReferenceFactory);
    }
}
