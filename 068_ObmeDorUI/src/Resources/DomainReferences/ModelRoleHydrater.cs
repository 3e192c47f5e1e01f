/*
 * Builds model role objects from stored role resources. Registered as one shared instance under
 * IModelRoleHydrater, it keeps the permission and warehouse-option hydraters it is given. On every
 * Hydrate call it passes them, with the caller's pipeline reference factory, into a new ModelRole.
 */
namespace ObmeDor.UI.Resources.DomainReferences
{
    using Autofac.AttributeExtensions;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.Security;
    using ObmeDor.UI.Role;

    [SingleInstance(As = new System.Type[] { typeof(IModelRoleHydrater) })]
    public class ModelRoleHydrater : IModelRoleHydrater
    {
        private readonly IModelRoleModelPermissionsHydrater modelPermissionsHydrater;
        private readonly IModelRoleWarehouseOptionsHydrater warehouseOptionsHydrater;

        public ModelRoleHydrater(IModelRoleModelPermissionsHydrater modelRoleModelPermissionsHydrater, IModelRoleWarehouseOptionsHydrater warehouseOptionsHydrater)
        {
            this.modelPermissionsHydrater = modelRoleModelPermissionsHydrater;
            this.warehouseOptionsHydrater = warehouseOptionsHydrater;
        }

        // The pipeline reference factory arrives per call rather than through the constructor, so
        // each role is tied to the factory its caller supplies.
        public IModelRole Hydrate(IModelRoleResource resource, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            return new ModelRole(
                resource,
                modelPermissionsHydrater,
                warehouseOptionsHydrater,
                pipelineReferenceFactory);
        }
    }
}
