using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Security;

[SingleInstance(As = [typeof(IModelRoleModelPermissionsHydrater)])]
public class ModelRoleModelPermissionsHydrater : IModelRoleModelPermissionsHydrater
{
    private readonly IModelRoleSchemaPermissionsHydrater _schemaPermissionsHydrater;

    public ModelRoleModelPermissionsHydrater(IModelRoleSchemaPermissionsHydrater schemaPermissionsHydrater)
    {
        _schemaPermissionsHydrater = schemaPermissionsHydrater;
    }

    public IModelRoleModelPermissions Hydrate(IModelRoleModelPermissionsState state, IPipelineReferenceFactory pipelineReferenceFactory)
    {
        return new ModelRoleModelPermissions(state, _schemaPermissionsHydrater.Hydrate(state.SchemaPermissions, pipelineReferenceFactory));
    }
}
