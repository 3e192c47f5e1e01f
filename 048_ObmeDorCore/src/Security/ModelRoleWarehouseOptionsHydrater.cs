/*
 * Singleton that wraps a given options state and name provider in a new ModelRoleWarehouseOptions
 * view, keeping no state itself.
 */
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.Security;

[SingleInstance(As = [typeof(IModelRoleWarehouseOptionsHydrater)])]
public class ModelRoleWarehouseOptionsHydrater : IModelRoleWarehouseOptionsHydrater
{
    public IModelRoleWarehouseOptions Hydrate(IModelRoleWarehouseOptionsState state,
        IModelRoleNameProvider nameProvider)
    {
        return new ModelRoleWarehouseOptions(state, nameProvider);
    }
}
